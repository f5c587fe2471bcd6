using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Contlrols <see cref="ContentTabItem"/>.
    /// </summary>
    public class ContentTabItem : AJAXContentPane
    {
        #region Constants

        /// <summary>
        /// These short string keys name entries in the item's stored state; changing one orphans
        /// values already saved under the old key.
        /// </summary>
        private const string MarginLeadingID = "ML";
        private const string MarginTrailingID = "MT";
        private const string NextRowID = "NR";
        private const string ImageUrlID = "IU";
        private const string ImageAlignmentID = "IAL";
        private const string ImageAltTextID = "IAT";
        private const string EnableLoadOnDemandUrlID = "LDU";
        private const string HoverImageUrlID = "HIU";
        private const string SelectedImageUrlID = "SIU";
        private const string DisabledImageUrlID = "DIU";
        private const string ActiveImageUrlID = "AIU";
        private const string TabToolTipID = "TTT";

        /// <summary>
        /// Numeric slots for indexed state values; each must stay below PropCount, and reusing a
        /// number makes two properties share one slot.
        /// </summary>
        private static class PropertyIds
        {
            public const int TabSize = 5;
            public const int Text = 6;
            public const int AutoSize = 7;
            public const int Enabled = 8;
            public const int Hidden = 9;
            public const int VisibleIndex = 10;
            public const int EnableCloseButton = 11;
            public const int Key = 12;
        }
        

        #endregion  //Constants

        #region Members

        TabItemCssClasses _tabCssClasses;
        internal bool _isLast;

        #endregion

        #region Base Overrides

        #region PropCount

        /// <summary>
        /// Gets the number of properties used for viewstate management.
        /// </summary>
        protected override int PropCount
        {
            // Must exceed the highest PropertyIds value (Key = 12), so 13 slots cover indexes 0
            // through 12; raise it whenever a new id is added.
            get
            {
                // set the number of view state properties for tabitem 
                return 13;
            }
        }

        #endregion	//PropCount

        #region Visible

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Visible"/> control is visible.
        /// This property overrides the standard <see cref="Visible"/> property found in server controls.
        /// </summary>
        /// <value></value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;
            }
        }

        #endregion	//Visible

        #region Enabled


        /// <summary>
        /// Gets/sets a value indicating whether the Item is enabled.
        /// </summary>
        /// <value>A boolean for the state of the Item.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public override bool Enabled
        {
            get { return this.GetValue(PropertyIds.Enabled, true); }
            set { this.SetValue(PropertyIds.Enabled, value); }
        }

        #endregion	//Enabled

        #region FrameBorder

        /// <summary>
        /// Gets or sets a value indicating whether the frame border is displayed.
        /// </summary>
        [DefaultValue(DefaultableBoolean.False)]
        [LocalizedDescription("LD_ContentPane_P_FrameBorder")]
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        public override DefaultableBoolean FrameBorder
        {
            get
            {
                // The stored value is an int, so the default is passed as an int and cast back to
                // the enum on the way out.
                return (DefaultableBoolean)this.GetValue(AJAXContentPane.FrameBorderID, (int)DefaultableBoolean.False);
            }

            set
            {
                this.SetValue(AJAXContentPane.FrameBorderID, value);
            }
        }

        #endregion //FrameBorder
        
        #region ToolTip
        /// <summary>
        /// Gets/sets the tooltip of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        public override string ToolTip
        {
            // Kept under its own key rather than the base tooltip storage, so reading before any
            // set returns an empty string, never null.
            get { return this.GetValue(TabToolTipID, string.Empty); }
            set { this.SetValue(TabToolTipID, value); }
        }
        #endregion		//ToolTip

        #endregion	//Base Overrides

        #region Properties

            #region Public Properties

            #region CssClass

        /// <summary>
        /// Gets/sets the corresponding CSS clas for the item
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_ContentTabItem_P_CssClass")]
        public string CssClass
        {
            get
            {
                return base.CssClass;
            }

            set
            {
                base.CssClass = value;
            }
        }
        
		#endregion		//CssClass

            #region Text


        /// <summary>
        /// Gets/sets the text of the item.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_ContentTabItem_P_Text")]
        public string Text
        {
            get
            {
                // The setter stores '<' as "%3C", so the getter turns it back; any literal "%3C"
                // typed by the caller also comes back as '<'.
                string s = this.GetValue(PropertyIds.Text, string.Empty);
                s = s.Replace("%3C", "<");
                return s;
            }

            set
            {
                // Null is stored as an empty string so the Replace calls below and in the getter
                // never see null.
                if (value == null)
                    value = string.Empty;

                // Only '<' is escaped in stored state; '>' and other characters are kept as given.
                value = value.Replace("<", "%3C");
                this.SetValue(PropertyIds.Text, value);
            }
        }

		#endregion	//Text

            #region Hidden
        /// <summary>
        /// Specifies whether the tab should be hidden.
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ContentTabItem_P_Hidden")]
        [LocalizedCategory("LC_Behavior")]
        public bool Hidden
        {
            get { return this.GetValue(PropertyIds.Hidden, false); }
            set { this.SetValue((int)PropertyIds.Hidden, value); }
        }
        #endregion //Hidden

            #region Enable close button
            /// <summary>
            /// Specifies whether the close button will be displayed in the tab
            /// </summary>
            /// <remarks>
            /// <para>If this property is NotSet then the <see cref="WebTab.TabsDisplayCloseButton"/> will determine whether the close button is displayed otherwise this property can be used to override the <see cref="WebTab.TabsDisplayCloseButton"/> setting.</para>
            /// <para>If a close button is visible then the <see cref="WebTab.CancelTabCloseOnClick"/> can be used to indicate whether the <see cref="WebTab.TabCloseButtonClick"/> will cancel the close.</para>
            /// </remarks>
            /// <seealso cref="WebTab.TabsDisplayCloseButton"/>
            /// <seealso cref="WebTab.CancelTabCloseOnClick"/>
            /// <seealso cref="WebTab.TabCloseButtonClick"/>
            [LocalizedDescription("LD_ContentTabItem_P_EnableCloseButton")]
            [NotifyParentProperty(true)]
            [DefaultValue(DefaultableBoolean.NotSet)]
            [LocalizedCategory("LC_Behavior")]
            public DefaultableBoolean EnableCloseButton
            {
                // Stored as an int; NotSet is the default, which leaves the decision to the parent
                // tab control's setting.
                get { return (DefaultableBoolean)this.GetValue(PropertyIds.EnableCloseButton, (int)DefaultableBoolean.NotSet); }
                set { this.SetValue(PropertyIds.EnableCloseButton, (int)value); }
            }	
            #endregion //Enable close button

            #region AutoSize
        /// <summary>
        /// Determines whether the tab will be automatically sized as needed or whether it will be fixed.
        /// </summary>
        /// <remarks>
        /// <para>If this property is NotSet then the tab will be automatically sized or not based on whether the specific size for the tab has been specified. If a size is specified then the tab will be fixed based on the specified size otherwise it will be automatically sized.</para>
        /// <para>If the tab is automatically sized then the width/height will be automatically determined based on the content of the tab such as the text, close buttons, etc... If the tab is a fixed size then its width/height will not change based on the content of the tab.</para>
        /// </remarks>
        /// <seealso cref="WebTab.TabContentPaneAttachedLocation"/>
        [LocalizedDescription("LD_ContentTabItem_P_AutoSize")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultableBoolean.NotSet)]
        [LocalizedCategory("LC_Behavior")]
        public DefaultableBoolean AutoSize
        {
            get { return (DefaultableBoolean)this.GetValue(PropertyIds.AutoSize, (int)DefaultableBoolean.NotSet); }
            set { this.SetValue(PropertyIds.AutoSize, (int)value); }
        }
            #endregion //AutoSize

            #region VisibleIndex
            /// <summary>
            /// Specifies the visible index of the tab.
            /// </summary>
            [NotifyParentProperty(true)]
            [LocalizedDescription("LD_ContentTabItem_P_VisibleIndex")]
            [DefaultValue(-1)]
            [LocalizedCategory("LC_Appearance")]
            public int VisibleIndex
            {
                get { return this.GetValue(PropertyIds.VisibleIndex, -1); }
                set { this.SetValue((int)PropertyIds.VisibleIndex, value); }
            }
            #endregion //VisibleIndex

            #region TabSize


        /// <summary>
        /// Gets or sets the size of the current tab item.
        /// </summary>
        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ContentTabItem_P_TabSize")]
        [LocalizedCategory("LC_Appearance")]
        public System.Web.UI.WebControls.Unit TabSize
        {
            // An empty stored string means no size was set and maps to Unit.Empty; anything else
            // is parsed with the invariant culture to match how the setter wrote it.
            get
            {
                string s = this.GetValue(PropertyIds.TabSize, string.Empty);

                if (s.Length == 0)
                    return Unit.Empty;

                return System.Web.UI.WebControls.Unit.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
            }

            set
            {
                string s = string.Empty;

				// Only positive pixel or percentage sizes are kept, and the fraction is cut off:
				// 120.7px is stored as "120px", 50.5% as "50%". Zero, negative sizes and other
				// unit types store an empty string, which reads back as Unit.Empty.
				if (!value.IsEmpty)
				{
					int i = (int)value.Value;
                
					if (i > 0)
					{
						if (value.Type.Equals(System.Web.UI.WebControls.UnitType.Pixel))
							s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", i, "px");
						else if (value.Type.Equals(UnitType.Percentage))
							s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", i, "%");
					}
				}
                this.SetValue(PropertyIds.TabSize, s);
            }
        }
		#endregion		//TabSize

            #region Key
        /// <summary>
        /// Specifies a developer defined key that can be used to identify a particular tab item.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="WebTab.FindTab(string)"/>, <see cref="TabItemCollection.FindTabFromKey"/> may be used to locate a particular tab item.</para>
        /// </remarks>
        /// <seealso cref="WebTab.FindTab(string)"/>
        /// <seealso cref="TabItemCollection.FindTabFromKey"/>
        [LocalizedDescription("LD_ContentTabItem_P_Key")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Behavior")]
        public string Key
        {
            get { return this.GetValue(PropertyIds.Key, string.Empty); }
            set
            {
                // Null becomes an empty string; an empty key is never matched by FindTabFromKey.
                if (value == null)
                    value = string.Empty;
                else if (value.IndexOfAny(new char[] { '<', '>', '\'', '\"', '&', '\n', '\t', '\r' }) >= 0)
                {
                    // Get string from resource table
                    string error = SR.GetString("LS_ContentTabItem_KeyException");
                    // Falls back to fixed English text when the resource lookup gives nothing, so
                    // the exception always carries a message.
                    if (error == null || error.Length == 0)
                        error = "Amper sign, new line, tab, greater, less and quote characters are not supported by the Key property";

                    throw new Exception(error);
                }

                this.SetValue(PropertyIds.Key, value);
            }
        }
        #endregion //Key

            #region Margins
        #region MarginLeading

        /// <summary>
        /// Top or left margin.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_ContentTabItem_P_MarginLeading")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit MarginLeading
        {
            get
            {
                // Reads the stored invariant-culture string back into a Unit, giving Unit.Empty
                // when nothing is stored.
                return Infragistics.Web.UI.Framework.ControlObject.ConvertToUnit(this.GetValue(MarginLeadingID, string.Empty), Unit.Empty, true);
            }
            set
            {
                // Only pixel margins are kept; an empty value or any other unit type clears the
                // stored margin instead of saving it.
                this.SetValue(MarginLeadingID, value.IsEmpty || !value.Type.Equals(UnitType.Pixel) ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        #endregion //MarginLeading


        #region MarginTrailing

        /// <summary>
        /// Bottom or right margin.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_ContentTabItem_P_MarginTrailing")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit MarginTrailing
        {
            get
            {
                return Infragistics.Web.UI.Framework.ControlObject.ConvertToUnit(this.GetValue(MarginTrailingID, string.Empty), Unit.Empty, true);
            }
            set
            {
                // Same rule as MarginLeading: only pixel values are stored, anything else clears
                // the margin.
                this.SetValue(MarginTrailingID, value.IsEmpty || !value.Type.Equals(UnitType.Pixel) ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        #endregion //MarginTrailing
        #endregion //Margins

            #region NextRow

        /// <summary>
        /// Moves current tab to the next row (top in right/left layout).
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ContentTabItem_P_NextRow")]
        [DefaultValue(false)]
        [LocalizedCategory("LC_Appearance")]
        public bool NextRow
        {
            get
            {
                return this.GetValue(NextRowID, false);
            }
            set
            {
                this.SetValue(NextRowID, value);
            }
        }
        #endregion //NextRow

            #region TextAlignment
        /// <summary>
        /// <para class="short">Specifies which side of the text will the image be laid out.</para>
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ContentTabItem_P_ImageAlignment")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(TabImageAlignment.Leading)]
        public TabImageAlignment ImageAlignment
        {
            get
            {
                // Stored as an int; Leading is the default when nothing was set.
                return (TabImageAlignment)this.GetValue(ImageAlignmentID, (int)TabImageAlignment.Leading);
            }
            set
            {
                this.SetValue(ImageAlignmentID, (int)value);
            }
        }
        #endregion //TextAlignment

            #region Image

            #region ImageAltText

        /// <summary>
        /// <para class="short">Gets or sets the alternate text displayed when the image is unavailable.</para>
        /// <para class="body">Represents the string that specifies the alternate text for the image if
        /// the image is unavailable. The default is the empty string(""), which indicates that the property is not set.</para>
        /// </summary>
        /// <value></value>
        /// <returns>The alternate text. The default value is the empty string ("").</returns>
        [LocalizedDescription("LD_ContentTabItem_P_ImageAltText")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ImageAltText
        {
            get
            {
                return this.GetValue(ImageAltTextID, string.Empty);
            }
            set
            {
                this.SetValue(ImageAltTextID, value);
            }
        }
        #endregion //ImageColumnAltText

            #region ImageUrl

        /// <summary>
        /// <para class="short">Gets or sets the URL for the image displayed in the item. Optionally set one of the other urls for mouse over state, selected state, etc.</para>
        /// </summary>
        /// <returns>
        /// The URL for the image. The default is an empty string (""), which indicates
        /// that the property is not set.
        /// </returns>
        [LocalizedDescription("LD_ContentTabItem_P_ImageUrl")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [UrlProperty()]
        public string ImageUrl
        {
            get
            {
                return this.GetValue(ImageUrlID, string.Empty);
            }
            set
            {
            
                this.SetValue(ImageUrlID, value);
            }
        }
        #endregion //ImageColumnUrl

            #region HoverImageUrl

        /// <summary>
        /// Gets or sets the URL for the image displayed when the item is hovered.
        /// </summary>
        /// <returns>
        /// The URL for the image. The default is an empty string (""), which indicates
        /// that the property is not set.
        /// </returns>
        [LocalizedDescription("LD_ContentTabItem_P_HoverImageUrl")]
        [UrlProperty()]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string HoverImageUrl
        {
            get { return this.GetValue(HoverImageUrlID, string.Empty); }
            set { this.SetValue(HoverImageUrlID, value); }
        }
        #endregion // HoverImageUrl

            #region SelectedImageUrl

        /// <summary>
        /// Gets or sets the URL for the image displayed when the item is Selected.
        /// </summary>
        /// <returns>
        /// The URL for the image. The default is an empty string (""), which indicates
        /// that the property is not set.
        /// </returns>
        [UrlProperty()]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_ContentTabItem_P_SelectedImageUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string SelectedImageUrl
        {
            get { return this.GetValue(SelectedImageUrlID, string.Empty); }
            set { this.SetValue(SelectedImageUrlID, value); }
        }
        #endregion // SelectedImageUrl

            #region DisabledImageUrl
        
        /// <summary>
        /// Gets or sets the URL for the image displayed when the item is Disabled.
        /// </summary>
        /// <returns>
        /// The URL for the image. The default is an empty string (""), which indicates
        /// that the property is not set.
        /// </returns>
        [LocalizedDescription("LD_ContentTabItem_P_DisabledImageUrl")]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        public string DisabledImageUrl
        {
            get { return this.GetValue(DisabledImageUrlID, string.Empty); }
            set { this.SetValue(DisabledImageUrlID, value); }
        }
        #endregion // DisabledImageUrl

            #region ActiveImageUrl

        /// <summary>
        /// Gets or sets the URL of the set of images displayed when the item ActiveImageUrl is clicked.
        /// </summary>
        /// <returns>
        /// The URL for the image. The default is an empty string (""), which indicates
        /// that the property is not set.
        /// </returns>
        [UrlProperty()]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_ContentTabItem_P_ActiveImageUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string ActiveImageUrl
        {
            get { return this.GetValue(ActiveImageUrlID, string.Empty); }
            set { this.SetValue(ActiveImageUrlID, value); }
        }
        #endregion // ActiveImageUrl
        #endregion //Image

            #region EnableLoadOnDemandUrl

        /// <summary>
        /// Determines if the url association with the <see cref="P:Content.Control.LayoutUrl"/> is used
        /// to load the content control.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_ContentTabItem_P_EnableLoadOnDemandUrl")]
        [DefaultValue(DefaultableBoolean.NotSet)]
        public DefaultableBoolean EnableLoadOnDemandUrl
        {
            get
            {
                // Stored as an int under a string key; NotSet is the default.
                return (DefaultableBoolean)this.GetValue(ContentTabItem.EnableLoadOnDemandUrlID, (int)DefaultableBoolean.NotSet);
            }
            set
            {
                this.SetValue(ContentTabItem.EnableLoadOnDemandUrlID, (int)value);
            }
        }
            #endregion //EnableLoadOnDemandUrl

            #region TabCssClasses

        
        /// <summary>
        /// Gets the valueo of the tab element CssClasses
        /// </summary>
        [LocalizedDescription("LD_ContentTabItem_P_TabCssClasses")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        public TabItemCssClasses TabCssClasses
        {
            get
            {
                // Created on first access, so reading this property always yields an object;
                // ShouldSerializeTabCssClasses checks the field to avoid creating one.
                if (null == this._tabCssClasses)
                    this._tabCssClasses = new TabItemCssClasses(this, null);

                return this._tabCssClasses;
            }
        }


        /// <summary>
        /// Returns true if the tab item classes are not empty
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTabCssClasses()
        {
            // Reads the field rather than the property so that checking serialization never
            // allocates the classes object.
            return this._tabCssClasses != null &&
                !this._tabCssClasses.IsEmpty;
        }


        /// <summary>
        /// Resets the <see cref="P:TabCssClasses"/> to its default
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTabCssClasses()
        {
            // Reset runs only when the classes exist and are non-empty, so resetting never creates
            // the object.
            if (this.ShouldSerializeTabCssClasses())
                this.TabCssClasses.Reset();
        }


            #endregion // TabCssClasses

            #endregion	//Public Properties

            #region Internal Properties

            #region GetSubValue

        /// <summary>
        /// Accessor to the GetValue
        /// </summary>
        /// <param name="id">An identifier</param>
        /// <returns>Allows deriving instances to see the GetValue protected method</returns>
        internal string GetSubValue(string id)
        {
            // Exposes the base string-keyed state to other code in the assembly; a missing entry
            // reads as an empty string.
            return base.GetValue(id, string.Empty);
        }
			#endregion //GetSubValue

            #region SetSubValue
        /// <summary>
        /// Accessor to the SetSubValue
        /// </summary>
        /// <param name="id">An identifier</param>
        /// <param name="val">The value</param>
        internal void SetSubValue(string id, string val)
        {
            base.SetValue(id, val);
        }
			#endregion //SetSubValue

            #endregion //Internal Properties
		#endregion	//Properties

            #region Methods

                #region Public Overridese

                    #region LoadViewState
        /// <summary>
        /// Loads view state of the control.
        /// </summary>
        /// <param name="state"></param>
        /// <remarks>NOTE: Changes to this method may require making changes in TabItemCollection binding in WebTab.</remarks>
        protected override void LoadViewState(object state)
    {
            // The URL must be captured before base.LoadViewState replaces it, so the old and new
            // values can be compared afterwards.
            string url = this.UserControlUrl;

			base.LoadViewState(state);

			// Templates are rebuilt only when loaded state changed the user control URL (compared
			// without case) and the content was not modified separately; otherwise the current
			// content is kept.
			if (this._isContentModified || url.ToLowerInvariant().Equals(this.UserControlUrl.ToLowerInvariant()))
				return;

            WebTab wt = this.ControlMain as WebTab;

			if (null == wt)
				return;

			// Setting _itemToInstantiate limits InstantiateTemplates to this tab; it is cleared
			// afterwards so later calls cover all tabs again.
			wt._itemToInstantiate = this;
			wt.InstantiateTemplates();
			wt._itemToInstantiate = null;

        }
                    #endregion //LoadViewState

                #endregion	//Public Overridese
            #endregion //Methods
	}
}
