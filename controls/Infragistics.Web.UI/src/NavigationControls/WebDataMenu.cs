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

                // Selecting an item makes it the menu's single SelectedItem. Deselecting clears
                // the menu's selection only when this item is the one selected.
                if (value) this.Menu.SelectedItem = this;
                else if (this.Menu.SelectedItem == this) this.Menu.ClearSelectedItem();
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
            // The constructor already sets NavControl, so the clone refers to the same menu as the
            // source.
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
            // Only the flag is copied: the Selected setter would make the clone, which is in no
            // collection yet, the menu's SelectedItem.
            clone.SetValue(ClientUIFlags.Selected, this.Selected);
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
                // A null field value gives an empty image URL.
                item.ImageUrl = Convert.ToString(_imageUrlDescriptor.GetValue(value));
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
            return true;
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

            // The Selected setter is re-run after NavControl is assigned and the item is in the
            // collection, so that an item marked selected while detached now registers as the
            // menu's SelectedItem.
            item.NavControl = DataMenu;
            this.InternalAdd(item);
            // Assigning the property to itself is intentional: it replays the setter's side effect
            // on the menu.
            item.Selected = item.Selected;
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
            // Unlike Add, Insert and Move set neither NavControl nor Selected. Like Add, Insert
            // initializes references while the collection tracks view state.
            this.InternalInsert(index, item);
            if (((IStateManager)this).IsTrackingViewState)
            {
                InitializeReferences(item);
            }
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
                // "/shop/cart.aspx". Any other value is returned unchanged. Leading whitespace
                // is removed before the value is resolved.
                if (NavigateUrl != null && NavigateUrl.Trim().IndexOf("~/") == 0)
                {
                    return System.Web.VirtualPathUtility.ToAbsolute(NavigateUrl.TrimStart());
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

namespace Infragistics.Web.UI.NavigationControls
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Web.UI.WebControls;
	using System.Web.UI;
	using System.IO;
	using System.Collections.Generic;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.Data;

	/// <summary>
	/// Represents a control that displays a hierarchical menu to end users, enabling navigation
	/// within a Web site.
	/// </summary>
	[PersistChildren(false)]
	[ParseChildren(true)]
	[Designer("Infragistics.Web.UI.Design.DataMenuDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ToolboxData("<{0}:WebDataMenu runat=\"server\" ></{0}:WebDataMenu>")]
	[DefaultEvent("ItemClick")]
    [LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebDataMenu")] 
	public class WebDataMenu : NavControl, IPostBackEventHandler, INamingContainer
	{
		#region Constants

		private const string itemSelectedID = "itemSelected";
		private const string itemBoundID = "itemBound";
		private const string ItemClickID = "ItemClick";

		#endregion //Constants

		#region Members
		private DataMenuItemSettings _itemSettings;
		private DataMenuGroupSettings _groupSettings;
		private DataMenuItem _selectedItem;
		private DataMenuAutoPostBackFlags _autoPostBackFlags;
		private bool _isInsideCallback = false;
		private string _callbackType;
        private object _controlState;
		#endregion //Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WebDataMenu"/> class.
		/// </summary>
		public WebDataMenu()
		{
			// Reading Items here makes the base class create the root collection up front, so the
			// menu always has a collection to add to.
			DataMenuItemCollection col = this.Items;
			this._selectedItem = null;
		}

		#endregion //Constructors

		#region Methods

		#region Protected Methods
		/// <summary>
		/// Creates a new  collection for the passed in item.
		/// </summary>
		/// <param name="item">The item that will host the collection.</param>
		/// <returns></returns>
		protected internal override HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item)
		{
			return new DataMenuItemCollection();
		}

		/// <summary>
		/// Creates a new instance of an DataMenu item.
		/// </summary>
		protected internal override HierarchicalUIObject CreateItem()
		{
			return new DataMenuItem(this);
		}

		internal HierarchicalUIObject CallCreateItem()
		{
			return this.CreateItem();
		}

		/// <summary>
		/// Creates a new renderer.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override RendererBase CreateRenderer() { return new DataMenuRenderer(); }

		/// <summary>
		/// Creates a new RunBot.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override RunBot CreateRunBot() { return new DataMenuBot(this); }

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override DataBindingManager CreateDataBindingManager(WebControl control)
		{
			return new DataMenuBindingManager(control);
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal DataMenuBindingManager DataBindingManager
		{
			get { return base.DataBindingManager as DataMenuBindingManager; }
		}

		/// <summary>
		/// Clears the collection of bound items. This method should be overriden in the derived typed controls.
		/// </summary>
		protected override void ClearDataItems()
		{
			// Inside a callback the items were added or removed on this request and must survive;
			// clearing them would drop the change before the callback renders it.
			if (!this._isInsideCallback)
				this.Items.Clear();
		}

		/// <summary>
		/// Creates the default <see cref="DataSourceSelectArguments"/>
		/// </summary>
		protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			// An empty sort expression makes the data source return its rows in its own order.
			return new DataSourceSelectArguments("");
		}

		#endregion //Protected Methods
		#endregion //Methods

		#region Properties

		#region Public Properties

		#region AutoPostBackFlags

		/// <summary>
		/// Indicates whether the AutoPostBackFlags property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			// The flags are serialized only when one was created and any flag is on.
			return this._autoPostBackFlags != null && !this._autoPostBackFlags.IsEmpty;
		}

		/// <summary>
		/// Gets/Sets the AutoPostBackFlags property for the menu. 
		/// </summary>
		[LocalizedDescription("LD_DM_P_AutoPostBackFlags")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[TypeConverter(typeof(ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataMenuAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if ( this._autoPostBackFlags == null )
					this._autoPostBackFlags = new DataMenuAutoPostBackFlags(this.IsTrackingViewState);

				return this._autoPostBackFlags;
			}
			set
			{
				this._autoPostBackFlags = value;
				
			}
		}
		#endregion //AutoPostBackFlags

		#region EnableExpandOnClick

		
		/// <summary>
		/// Gets or sets whether a sub-menu is expanded when its item is clicked.
		/// </summary>
		[DefaultValue(false), LocalizedCategory("LC_Behavior")] 
		[LocalizedDescription("LD_DM_P_EnableExpandOnClick")] 
		public bool EnableExpandOnClick
		{
			get
			{
				// Slot 3 is shared with nothing else here; IsContextMenu uses slot 4 and
				// ScrollingSpeed slot 5, so these indexes must stay apart.
				return this.RunBot.GetValue(3, false);
			}
			set
			{
				this.RunBot.SetValue(3, value);
			}
		}

		#endregion //EnableExpandOnClick

		#region SubMenuOpeningDelay

		/// <summary>
		/// Gets or sets the amount of time (in milliseconds) following a submenu item mouse move until its sub-menu will open.
		/// When a submenu item mouse move occurs, the submenu is opened after the amount of time specified in this property.
		/// </summary>
		[DefaultValue(typeof(int), "0")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_DM_P_SubMenuOpeningDelay")]
		public int SubMenuOpeningDelay
		{
			get
			{
				return this.RunBot.GetValue("SubMenuOpeningDelay", 0);
			}
			set
			{
				this.RunBot.SetValue("SubMenuOpeningDelay", value);
			}
		}
		#endregion

		#region SubMenuClosingDelay

		/// <summary>
		/// Gets or sets the amount of time (in milliseconds) that passes before an open sub-menu closes.
		/// </summary>
		/// <seealso cref="SubMenuOpeningDelay"/>
		[DefaultValue(typeof(int), "0")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_DM_P_SubMenuClosingDelay")]
		public int SubMenuClosingDelay
		{
			get
			{
				return this.RunBot.GetValue("SubMenuClosingDelay", 0);
			}
			set
			{
				this.RunBot.SetValue("SubMenuClosingDelay", value);
			}
		}

		#endregion

		#region ScrollingSpeed
		/// <summary>
		/// Gets or sets whether the dynamic scrolling slides slowly, fast, or not at all.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(ScrollingSpeed.Normal)]
		[LocalizedDescription("LD_DM_P_ScrollingSpeed")]
		public ScrollingSpeed ScrollingSpeed
		{
			get
			{
				return (ScrollingSpeed)this.RunBot.GetValue(5, ScrollingSpeed.Normal);
			}
			set
			{
				this.RunBot.SetValue(5, value);
			}
		}
		#endregion //ScrollingSpeed

		#region EnableScrolling
		/// <summary>
		/// Gets or sets whether submenus that reach the end of the screen visibility limit can be scrolled to see the rest of their items.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_DM_P_EnableScrolling")]
		public bool EnableScrolling
		{
			get
			{
				return this.RunBot.GetValue("EnableScrolling", true);
			}
			set
			{
				this.RunBot.SetValue("EnableScrolling", value);
			}
		}
		#endregion //EnableScrolling	

		#region ActivateOnHover

		/// <summary>
		/// Gets/Sets whether the menu items expand on hover rather than on click.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_DM_P_ActivateOnHover")]
		public bool ActivateOnHover
		{
			get
			{
				return this.RunBot.GetValue("ActivateOnHover", true);
			}
			set
			{
				this.RunBot.SetValue("ActivateOnHover", value);

			}
		}
		#endregion //ActivateOnHover

		#region CloseMenuOnClick


		/// <summary>
		/// Gets or sets whether the whole menu closes when an item with no sub-menu is clicked.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_DM_P_CloseMenuOnClick")]
		public bool CloseMenuOnClick
		{
			get
			{
				return this.RunBot.GetValue("CloseMenuOnClick", true);
			}
			set
			{
				this.RunBot.SetValue("CloseMenuOnClick", value);
			}
		}
		#endregion //CloseMenuOnClick

		#region IsContextMenu
		/// <summary>
		/// Gets or sets whether this menu is used as a context menu.  If this is set to true, then the ContextMenu_Showing client side function is invoked
		/// on the contextmenu event rather than Page_Load.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_DM_P_IsContextMenu")]
		public bool IsContextMenu
		{
			get
			{
				return this.RunBot.GetValue(4, false);
			}
			set
			{
				this.RunBot.SetValue(4, value);
			}
		}
		#endregion //IsContextMenu	
		
		#region SelectedItem
		/// <summary>
		/// Gets or sets the currently selected item.  Setting a new item will cause the previous 
		/// item to get deselected.  Furthermore, if the selected item is not part of the menu's Item tree
		/// then an exception is thrown.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataMenuItem SelectedItem
		{
			get
			{
				// Only a missing cache is filled from the tree, so an item selected after the
				// cache was set is not picked up until the cache is cleared.
				if ( this._selectedItem == null )
					this._selectedItem = this.FindSelectedRecursively( this.Items );

				return this._selectedItem;
			}
			set
			{
				if ( value != null )
				{
					// The item must belong to this menu, and an address with "-1" marks an item
					// outside the tree, so both are refused.
					if ( (WebDataMenu)value.NavControl != this || value.FullAddress.Contains("-1")) // '-1' means the item is not contained in the menu tree though it may refer to it.  since its not contained, throw
						throw new InvalidOperationException( SR.GetString( "Ex_selectedItemNotInTree" ) );
				}

				// Setting the same item again changes nothing and raises no change on the item.
				if ( this._selectedItem == value )
					return;

				// The old item is cleared before the new one is set, so at most one item stays
				// selected through this property.
				if ( this._selectedItem != null && this._selectedItem.Selected )
					this._selectedItem.Selected = false;

				this._selectedItem = value;

				if ( this._selectedItem != null && !this._selectedItem.Selected )
					this._selectedItem.Selected = true;
			}
		}

		/// <summary>
		/// Finds the first selected item starting at the passed in collection.
		/// </summary>
		/// <param name="collection"></param>
		/// <returns></returns>
		private  DataMenuItem FindSelectedRecursively(DataMenuItemCollection collection)
		{
			// Depth-first search in collection order; the first selected item met wins, and null
			// comes back when nothing is selected or the collection is empty.
			DataMenuItem selectedItem = null;

			foreach(DataMenuItem item in collection)
			{
				if (item.Selected)
				{
					selectedItem = item;
					break;
				}
				else if (item.Items != null && item.Items.Count > 0)
				{
					// A child search that finds nothing returns null, so the loop goes on to the
					// next sibling.
					selectedItem = FindSelectedRecursively(item.Items);
				}

				if (selectedItem != null)
					break;
			}

			return selectedItem;
		}

		#endregion //SelectedItem
				
		#region ClearSelectedItem

		internal void ClearSelectedItem()
		{
			// The item is turned off before the reference is dropped, so no item stays marked as
			// selected.
			if (this._selectedItem != null && this._selectedItem.Selected)
				this._selectedItem.Selected = false;

			this._selectedItem = null;
		}

		#endregion //ClearSelectedItem
		#region ItemSettings
		
		/// <summary>
		/// Gets a reference to the ItemSettings, which are the default display settings for a given WebDataMenu.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_DM_P_itemSettings")]
		[TypeConverter( typeof(ExpandableObjectConverter) )]
		[PersistenceMode( PersistenceMode.InnerProperty ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public DataMenuItemSettings ItemSettings
		{
			get
			{
				if ( this._itemSettings == null )
					this._itemSettings = new DataMenuItemSettings();

				return this._itemSettings;
			}
		}

		#endregion //ItemSettings 
	
		#region GroupSettings

		/// <summary>
		/// Gets a reference to the GroupSettings, which are the default display settings for a DataMenuGroup.  
		/// These group settings apply to any groups encountered in any data bindings, unless otherwise overridden.
		/// </summary>
		[LocalizedDescription("LD_DM_P_groupSettings")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter( typeof(ExpandableObjectConverter) ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public DataMenuGroupSettings GroupSettings
		{
			get
			{
				if ( this._groupSettings == null )
					this._groupSettings = new DataMenuGroupSettings( string.Empty );

				return this._groupSettings;
			}
		}
	
		#endregion //GroupSettings

		#region Items


		/// <summary>
		/// Gets/sets the the collection of items that are bound to the control.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		LocalizedDescription("LD_DM_P_Items"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
		]
		[LocalizedCategory("LC_Behavior")]
		public DataMenuItemCollection Items
		{
			get
			{
				return base.Items as DataMenuItemCollection;
			}
		}

		/// <summary>
		/// Gets the all items.  This is useful for coding basic implementations of menu functionality.  
		/// Eventual more advanced implementations typically use an explicit data structure or database.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.ArrayList Allitems
		{
			get { return base.AllItems; }
		}
		#endregion //Items	
	
		#endregion //Public Properties

		#endregion //Properties

		#region Events

		#region RaisePostDataChangedEvent

		/// <summary>
		/// Processes the data that is sent back by an HTTP PUT.
		/// </summary>
		protected override void RaisePostDataChangedEvent()
		{
			// Without view state the items are not restored, so they must be bound again before
			// the posted data is applied to them.
			if ( !this.EnableViewStateInternal || this.RequiresDataBinding )
			{
				this.DataBind();
			}

			this.RunBot.HandleRaisePostDataChangedEvent();
		}

		#endregion //RaisePostDataChangedEvent

		#region OnBubbleEvent

		/// <summary>
		/// Looks for events that need bubbled up and deals with those events
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		protected override bool OnBubbleEvent( object source, EventArgs e )
		{
			if ( e is CommandEventArgs )
			{
				DataMenuItem item = null;
				Control c = source as Control;
				// The source is assumed to be a control with a parent; a source that is not a
				// Control throws here.
				c = c.Parent;
				while( c != null  )
				{
					if ( c is TemplateContainer )
					{
						// A template container's ID is the item address, so the owning item is
						// resolved from it.
						item = (DataMenuItem)this.ResolveItem( c.ID );
						if ( item == null )
							break;
							
						break;
					}

					c = c.Parent;
				}
				
			}
			// False is always returned, so the command keeps bubbling to the parents.
			return false;
			
		}
		#endregion //OnBubbleEvent
	
		#region ItemSelected
		/// <summary>
		/// Event is raised when an item was selected.
		/// </summary>
		[LocalizedDescription("LD_DM_E_itemSelected")]
		public event DataMenuItemEventHandler ItemSelected
		{
			add { this.Events.AddHandler( itemSelectedID, value ); }
			remove { this.Events.RemoveHandler( itemSelectedID, value ); }
		}

		/// <summary>
		/// Raises the <see cref="ItemSelected"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DataMenuItemEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnItemSelected( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler eventHandler = this.Events[ itemSelectedID ] as DataMenuItemEventHandler;
			if ( eventHandler != null )
				eventHandler( this, e );
		}

		#endregion //ItemSelected

		#region ItemBound

		/// <summary>
		/// Event is raised when an item is bound in the list.
		/// </summary>
		[LocalizedCategory("Data"),
		LocalizedDescription("LD_DM_E_itemBound")]
		public event DataMenuItemEventHandler ItemBound
		{
			add { this.Events.AddHandler( itemBoundID, value ); }
			remove { this.Events.RemoveHandler( itemBoundID, value ); }
		}

		/// <summary>
		/// Raises the <see cref="ItemBound"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DataMenuItemEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnItemBound( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler eventHandler = this.Events[ itemBoundID ] as DataMenuItemEventHandler;
			if ( eventHandler != null )
				eventHandler( this, e );
		}

		#endregion //ItemBound

		#region ItemClick
		/// <summary>
		/// Event is raised when an item was Clicked.
		/// </summary>
		[LocalizedDescription("LD_DM_E_itemClick")]
		public event DataMenuItemEventHandler ItemClick
		{
			add 
			{ 
				this.Events.AddHandler( ItemClickID, value );
			}
			remove { this.Events.RemoveHandler( ItemClickID, value ); }
		}

		/// <summary>
		/// Determines if an event handler is attached to this event.
		/// </summary>
		protected internal bool HasItemClick { get { return this.Events[ItemClickID] != null; } }
		/// <summary>
		/// Raises the <see cref="ItemClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DataMenuItemEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnItemClick( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler eventHandler = this.Events[ItemClickID] as DataMenuItemEventHandler;
			if ( eventHandler != null )
				eventHandler( this, e );
		}

		#endregion //ItemClick
		
		#endregion //Events

		#region Client-side properties

		#region ClientEvents
		/// <summary>
		/// Gets a reference to the client events (ClientEvents) wrapper.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_DM_P_ClientEvents")]
		[TypeConverter( typeof(ExpandableObjectConverter) ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
		PersistenceMode( PersistenceMode.InnerProperty )]
		public virtual DataMenuClientEvents ClientEvents
		{
			get { return (DataMenuClientEvents) this.GetClientEventsObject(); }
		}

		/// <summary>
		/// Creates a new ClientEvent collection.
		/// </summary>
		protected override ClientEventsBase CreateClientEvents() { return new DataMenuClientEvents( this, this.IsTrackingViewState ); }

		/// <summary>
		/// Indicates if the ClientEvents wrapper has been changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientEvents()
		{
			return !this.ClientEvents.IsEmpty;
		}
		#endregion ClientEvents

		
		#endregion

		#region Infrastructure (Client-side and Design-time)
		#region IsInsideCallback
		/// <summary>
		/// Gets whether the code is running inside callback.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsInsideCallback
		{
			get
			{
				return this._isInsideCallback;
			}
		}
		#endregion //IsInsideCallback

		#region CallbackType
		/// <summary>
		/// Gets the type of the callback (add, remove, etc.)
		/// </summary>
		protected internal string CallbackType
		{
			get
			{
				return this._callbackType;
			}
		}
		#endregion //CallbackType

		#region EnableViewStateInternal

		internal bool EnableViewStateInternal
		{
			get
			{
				// View state counts as on only when this control and every parent have it on; one
				// disabled ancestor turns it off.
				for ( Control control = (Control)this; control != null; control = control.Parent )
				{
					if ( !control.EnableViewState )
						return false;
				}
				return true;
			}
		}
		#endregion //EnableViewStateInternal

		#region Callback

		/// <summary>
		/// Processes the callback request and updates HierarchicalWebControl's 
		/// JavaScript options.
		/// </summary>
		/// <param name="callbackObject">An instance of <see cref="CallbackObject"/> represents the
		/// callback data sent by the client and allows the server-side logic to update the 
		/// control's JavaScript options.</param>
		protected override void CallbackCreated(CallbackObject callbackObject)
		{
			// Set first so that binding and clearing during this request know a callback is
			// running.
			this._isInsideCallback = true;
			String placement = string.Empty, text = string.Empty, activeItemAddress = string.Empty, selectedItemAddress = string.Empty;

			if ( callbackObject.Context.ContainsKey( "type" ) )
			{
				// A "type" entry takes priority; "eventName" is read only when there is no "type".
				this._callbackType = (string)callbackObject.Context[ "type" ];
			}
			else if ( callbackObject.Context.ContainsKey( "eventName" ) )
			{
				this._callbackType = (string)callbackObject.Context[ "eventName" ];
			}

			DataMenuItem dataMenuItem = null;

			switch ( this.CallbackType )
			{
				case "add":
				{
					// If the menu is bound to a datasource, abandon the callback.
					if ( this.IsBoundUsingDataSourceID ||  this.DataSource != null )
						return;

					text = (string)callbackObject.Context[ "text" ];
					// Retrieve the address of the parent item if 
					// the new item is added as a child item.
					if ( callbackObject.Context.ContainsKey( "address" ) )
					{
						string address = (string)callbackObject.Context[ "address" ];
						// An empty or missing address adds the item at root level.
						if ( !string.IsNullOrEmpty( address ) )
						{
							// Resolve the parent item based on the specified address.
							dataMenuItem = (DataMenuItem)this.ResolveItem( address );
						}
					}

					DataMenuItem item;
					if ( dataMenuItem != null )
					{
						// If the parent item was resolved from the address, 
						// add a child item to its child items collection.
						item = dataMenuItem.Items.Add( text );
					}
					else
					{
						// If the parent item does not exist, add an item 
						// to the root items of the menu.
						item = this.Items.Add( text );
					}

					// The new item and its parent are handed to CallbackRender through the
					// context.
					callbackObject.Context[ "serverAdd" ] = item;
					callbackObject.Context[ "parentItem" ] = dataMenuItem;

					break;
				}
				case "remove":
				{

					placement = (string)callbackObject.Context[ "address" ];
					// The address is assumed to resolve; an unresolved address throws on the next
					// use of the item.
					DataMenuItem itemToRemove = (DataMenuItem)this.ResolveItem( placement );

					// The caller is passing the address of the selected and active items
					// in the active and selected properties. 
					DataMenuItem activeItem = null;
					DataMenuItem selectedItem = null;
					if ( callbackObject.Context.ContainsKey( "activeItemAddress" ) )
					{
						activeItemAddress = (string)callbackObject.Context[ "activeItemAddress" ];
						activeItem = (DataMenuItem)this.ResolveItem( activeItemAddress );
					}
					if ( callbackObject.Context.ContainsKey( "selectedItemAddress" ) )
					{
						selectedItemAddress = (string)callbackObject.Context[ "selectedItemAddress" ];
						selectedItem = (DataMenuItem)this.ResolveItem( selectedItemAddress );
					}

					// The parent is read before Remove, since after removal the item no longer
					// points to it.
					dataMenuItem = itemToRemove.ParentItem;
					itemToRemove.Remove();

					callbackObject.Context[ "serverRemove" ] = itemToRemove;

					if ( activeItem != null )
					{
						// we need to re-save the addresses in case the position changed
						// since this node has been removed.
						callbackObject.Context[ "activeItemAddress" ] = activeItem.FullAddress;
					}

					if ( selectedItem != null )
					{
						// we need to re-save the addresses in case the position changed
						// since this node has been removed.
						callbackObject.Context[ "selectedItemAddress" ] = selectedItem.FullAddress;;
					}

					if ( dataMenuItem != null )
					{
						callbackObject.Context["parentItem"] = dataMenuItem;
					}
					else
					{
						// Removing a root item changes the root list, so the whole menu container
						// is rendered again.
						callbackObject.Context[ "menu" ] = this; 
					}

					break;
				}
			}

		}

		/// <summary>
		/// Renders the JS creation script as an array to be sent to the client-side as part of the Callback response.
		/// </summary>
		/// <param name="callbackObject"></param>
		protected override void CallbackRender(CallbackObject callbackObject)
		{
			DataMenuItem parentItem = null;
			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(stringWriter);
			// The client state is written first, so it is always the first entry of the return
			// list, ahead of the markup.
			this.RunBot.InitializeXAttributes();
			((DataMenuRenderer)this.Renderer).Initialize(writer);

			System.Text.StringBuilder sb = new System.Text.StringBuilder( 5000 );
			((IClientState)this.RunBot).WriteClientState(sb);
			callbackObject.ReturnList.Add(sb.ToString());

			switch ( this.CallbackType )
			{
				case "add":
				{

					DataMenuItem item = (DataMenuItem)callbackObject.Context[ "serverAdd" ];
					parentItem = callbackObject.Context[ "parentItem" ] as DataMenuItem;

					// Render the parent item when there is one; a root item is rendered by itself,
					// so that its sub-tree is not rendered more than once.
					DataMenuItem p = parentItem;
					// With no parent the new root item renders itself; with a parent the whole
					// parent is rendered, which includes the new child.
					if ( p == null )
						p = item;

					// After an abandoned add no item is in the context, so only the client state
					// is returned.
					if ( item != null )
					{
						((DataMenuRenderer)this.Renderer).RenderItem(p, null, writer, false);
						callbackObject.ReturnList.Add(stringWriter.ToString());
					}

					break;
				}
				case "remove":
				{

					parentItem = callbackObject.Context.ContainsKey("parentItem") ? callbackObject.Context["parentItem"] as DataMenuItem : null;
					WebDataMenu menu = callbackObject.Context.ContainsKey("menu") ? callbackObject.Context["menu"] as WebDataMenu : null;
					if (parentItem != null)
					{
						((DataMenuRenderer)this.Renderer).RenderItem(parentItem, null, writer, false);
					}
					else if (menu != null)
					{
						((DataMenuRenderer)this.Renderer).RenderContainer(menu.Items, writer);
					}
					// Markup is added even when nothing rendered, so the remove reply always has
					// two entries.
					callbackObject.ReturnList.Add( stringWriter.ToString() );

					break;
				}
			}

		}
		#endregion //Callback

		#region ControlState

		/// <summary>
		/// Gets the control state for the control.  This returns the savedState passed IN and sets the control
		/// state for the control to the currently selected item address.
		/// </summary>
		protected internal object ControlState
		{
			get { return this._controlState; }
		}

		
		/// <summary>
		/// Loads the control state for the menu.
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadControlState(object savedState)
		{
			this._controlState = savedState;
			// The saved state is the selected item's address string, as written by
			// SaveControlState.
			string selectedAddress = (string)this._controlState;

            if (!string.IsNullOrEmpty(selectedAddress))
			{
				// The address is resolved against the items loaded for this request, so it refers
				// to the item at that position now.
				this.SelectedItem = (DataMenuItem)this.ResolveItem(selectedAddress);
			}
		}

		/// <summary>
		/// Returns the control state to be saved to (and later restored from) the end state.
		/// </summary>
		protected override object SaveControlState()
		{
			// An empty string means no selection and is skipped on load.
			this._controlState = string.Empty;

			// An item with "-1" in its address is no longer in the tree and is not saved, so it is
			// not selected again.
			if (this.SelectedItem != null && !this.SelectedItem.FullAddress.Contains("-1")) //do not re-select a removed item.
			{
				this._controlState = this.SelectedItem.FullAddress;
			}

			return this._controlState;
		}
        #endregion //ControlState
		#region Infrastructure
		#region IPostBackEventHandler Members
		/// <summary>
		/// Raises events based on updated properties.
		/// </summary>
		/// <param name="s"></param>
		void IPostBackEventHandler.RaisePostBackEvent(string s)
		{
			DataMenuItemEventArgs itemEventArg = null;

			if ( s == null )
			{
				// With no argument the click comes from the queued client events, and the first
				// click in the list is used.
				foreach ( System.Web.UI.Pair pair in this.RunBot.EventList )
				{
					if ((pair.First is DataMenuItemProps) && ( DataMenuItemProps )pair.First == DataMenuItemProps.Clicked )
					{
						itemEventArg = pair.Second as DataMenuItemEventArgs;
						break;
					}
				}
			}
			else
			{
				// The argument looks like "ItemClick:<address>"; with fewer than two parts it is
				// ignored.
				string[] parts = s.Split( ':' );
				if ( parts.Length < 2 )
					return;

				DataMenuItem item = (DataMenuItem)this.ResolveItem( parts[ 1 ] );

				// Only arguments starting with the click name raise the event; others are resolved
				// and dropped.
				if ( s.StartsWith(ItemClickID) )
					itemEventArg = new DataMenuItemEventArgs( item );
			}
			if ( itemEventArg != null )
				OnItemClick( itemEventArg );
		}

		#endregion // IPostBackEventHandler

		/// <summary>
		/// Gets whether this control supports optimizing all collections state.
		/// </summary>
		protected internal override bool IsOptimizeCollectionsStateSupported
		{
			get { return true; }
		}
		#endregion //Infrastructure
		#endregion //Client-side and Design-time Infrastructure
	}
}
