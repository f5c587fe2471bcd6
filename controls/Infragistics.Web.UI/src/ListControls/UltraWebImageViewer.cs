/*
 * Server-side parts of an image viewer web control: item, button and caption types, a data-binding
 * helper, a typed item collection, and the bot that writes client state and reads posted state
 * back. ImageItem and CaptionArea keep their values in numbered property slots through
 * GetValue/SetValue, and PropCount reports how many slots there are, while ImageButton stores its
 * values under name keys. ImageViewerBot serializes the viewer's items into the client collection
 * list and the header, footer, scroll animations, next and previous buttons into the client object
 * list. LoadClientObjects and LoadClientObjectsTransactionList read those objects back in the same
 * order, so the save and load sequences must stay aligned. Selection changes posted from the
 * client are queued as pairs in EventList by FormatCollectionEvent and later turned into viewer
 * events by RaisePostDataChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using AppStyling = Infragistics.Web.UI.Framework.AppStyling;
using System.Web.UI;
using Infragistics.Web.UI.ListControls;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.ComponentModel.Design;
using Infragistics.Documents.Report.Graphics.WebDrawing;
using Infragistics.Documents.Report.Graphics;
using Infragistics.Documents.Report.Text;

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// Names of embedded resources for the two drag cursors and the client script. ImageViewerBot
    /// passes the cursor names to GetWebResourceUrl and both script folder names plus the file name
    /// to ResolveScriptReference, so each string must match a resource name in the assembly
    /// exactly.
    /// </summary>
    internal class ImageViewerAssemblyRef
    {
        internal const string OpenHandCursor = "Infragistics.Web.UI.ListControls.WebImageViewer.cursors.openHand.cur";
        internal const string CloseHandCursor = "Infragistics.Web.UI.ListControls.WebImageViewer.cursors.closeHand.cur";
        internal const string ImageView = "igImageViewer.js";
        internal const string ImageViewFolder = "Infragistics.Web.UI.ListControls.WebImageViewer.js";
        internal const string ImageViewFolder_release = "Infragistics.Web.UI.ListControls.WebImageViewer.js_obf";
    }

    /// <summary>
    /// Carries one affected item to the viewer's selection and item added, removed and inserted
    /// handlers; FormatCollectionEvent builds one for each posted selection change.
    /// </summary>
    public class ImageItemEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; there is no setter, so the item cannot change after the
        /// args are built.
        /// </summary>
        private ImageItem _item;

        public ImageItemEventArgs(ImageItem item)
        {
            _item = item;
        }

        public ImageItem Item
        {
            get
            {
                return _item;
            }
        }
    }

    // CaptionArea
    /// <summary>
    /// Contains properties that control the appearance of captions displayed below or above images.
    /// </summary>

    public class CaptionArea : Infragistics.Web.UI.Framework.UIObject
    {
        /// <summary>
        /// Gets/Sets a caption text.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_CaptionAreaText")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                // Text lives in property slot 1; when the slot was never set, the getter returns
                // the empty-string default.
                return GetValue<string>(1, string.Empty);
            }
            set
            {
                SetValue(1, value);
            }
        }

		[LocalizedDescription("LD_P_CaptionAreaVisible")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        /// <summary>
        /// Gets/Sets a visibility of a CaptionArea.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Visibility is kept as a client UI flag of type DefaultableBoolean rather than as
                // a plain slot; when the flag holds no value the getter falls back to false.
                return GetValue(ClientUIFlags.Visible, false, ClientUIFlagType.DefaultableBoolean);
            }
            set
            {
                // Both branches write an explicit True or False, so after any assignment the flag
                // carries a concrete value instead of staying at its default.
                if (value)
                {
                    SetValue(ClientUIFlags.Visible, DefaultableBoolean.True);
                }
                else
                {
                    SetValue(ClientUIFlags.Visible, DefaultableBoolean.False);
                }
            }
        }

        /// <summary>
        /// A hidden caption has False written into the flag before the base writes client
        /// properties, even when Visible was never assigned. As a result the client receives the
        /// hidden state explicitly instead of depending on its own default.
        /// </summary>
        protected override void SaveClientProperties()
        {
            if (Visible == false)
            {
                SetValue(ClientUIFlags.Visible, DefaultableBoolean.False);
            }
            base.SaveClientProperties();
        }

        /// <summary>
        /// Text uses slot 1, which fits inside the reported count of 2; a new slot-based property
        /// needs this count raised.
        /// </summary>
        protected override int PropCount
        {
            get { return 2; }
        }

        /// <summary>
        /// Returns an empty string when the caption is hidden and has no text, otherwise the
        /// localized "has data" marker. A visible caption with empty text therefore still reports
        /// data.
        /// </summary>
        public override string ToString()
        {
            if (Visible == false && Text.Length == 0)
            {
                return string.Empty;
            }
            return SR.GetString("LD_HasData");
        }
    }


    // ImageButton
    /// <summary>
    /// Contains properties that control appearance and behavior of Header, Footer, NextButton and PreviousButton areas.
    /// </summary>

    public class ImageButton : Infragistics.Web.UI.Framework.ObjectBase
    {
        /// <summary>
        /// Passing true to the base starts view-state tracking as soon as the button is
        /// constructed.
        /// </summary>
        public ImageButton()
            : base(true)
        {
        }

        /// <summary>
        /// Lets the owner choose whether tracking starts now or later.
        /// </summary>
        public ImageButton(bool trackViewState)
            : base(trackViewState)
        {
        }

        /// <summary>
        /// Gets/Sets an image URL that represents an image for a button.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ImageUrl
        {
            get
            {
                // Each ImageButton value is stored under a string key equal to the property name;
                // unset URLs read back as empty strings.
                return this.GetValue<string>("ImageUrl", string.Empty);
            }

            set
            {
                this.SetValue("ImageUrl", value);
            }
        }

        /// <summary>
        /// Gets/Sets an image URL that represents an image for a button in a pressed state.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonPressedUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string PressedImageUrl
        {
            get
            {
                return this.GetValue<string>("PressedImageUrl", string.Empty);
            }

            set
            {
                this.SetValue("PressedImageUrl", value);
            }
        }

        /// <summary>
        /// Gets/Sets an image URL that represents an image for a button in hover state.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonHoverUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string HoverImageUrl
        {
            get
            {
                return this.GetValue<string>("HoverImageUrl", string.Empty);
            }

            set
            {
                this.SetValue("HoverImageUrl", value);
            }
        }

        /// <summary>
        /// Gets/Sets an image URL that represents an image for a button in a disabled state.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonDisabledImageUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public virtual string DisabledImageUrl
        {
            get
            {
                return this.GetValue<string>("DisabledImageUrl", string.Empty);
            }

            set
            {
                this.SetValue("DisabledImageUrl", value);
            }
        }

        /// <summary>
        /// Gets/Sets a value of the alt text property for a button’s image.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonAltText")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public virtual string AltText
        {
            get
            {
                return this.GetValue<string>("AltText", string.Empty);
            }

            set
            {
                this.SetValue("AltText", value);
            }
        }

        /// <summary>
        /// Gets/Sets text for a ToolTip for a button.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonTooltip")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public virtual string Tooltip
        {
            get
            {
                return this.GetValue<string>("Tooltip", string.Empty);
            }

            set
            {
                this.SetValue("Tooltip", value);
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether a button is visible.
        /// </summary>
        [LocalizedDescription("LD_P_ImageButtonVisible")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public virtual bool Visible
        {
            get
            {
                // Visible defaults to true, so only an explicit false hides the button.
                return this.GetValue<bool>("Visible", true);
            }

            set
            {
                this.SetValue("Visible", value);
            }
        }

        /// <summary>
        /// Treats a button as empty when the base says no data is possible, or when every URL, the
        /// tooltip and the alt text are empty and Visible is still true. For example, a button
        /// whose only change is Visible = false is not empty, so ToString reports data for it.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // This short-circuit makes IsDataPossible win over every stored value.
                if (IsDataPossible == false)
                {
                    return true;
                }

                // Visible == true is part of the test because the default state is visible; hiding
                // the button counts as data.
                return ImageUrl.Length == 0
                    && Tooltip.Length == 0
                    && PressedImageUrl.Length == 0
                    && HoverImageUrl.Length == 0
                    && DisabledImageUrl.Length == 0
                    && IsAltEmpty
                    && Visible == true;
            }
        }

        /// <summary>
        /// Virtual so a subclass can redefine what an empty alt text means; the base version checks
        /// only for zero length.
        /// </summary>
        protected internal virtual bool IsAltEmpty
        {
            get
            {
                return this.AltText.Length == 0;

            }
        }

        /// <summary>
        /// An empty button renders as an empty string; otherwise the localized marker is used.
        /// </summary>
        public override string ToString()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            string rt = SR.GetString("LD_HasData");
            // Falls back to the literal "(Has Data)" when the localized lookup returns null or an
            // empty string.
            if (rt != null && rt.Length > 0)
            {
                return rt;
            }
            return "(Has Data)";
        }
    }

    // ImageItem
    /// <summary>
    /// Represents an image added to the ImageViewer.
    /// </summary>

    public class ImageItem : ListItem, INamingContainer, ICloneable
    {
        /// <summary>
        /// Creates an item with every slot at its default.
        /// </summary>
        public ImageItem()
			:base()
        {}
        
        /// <summary>
        /// Clone calls this with three nulls and then overwrites the values through the object
        /// initializer.
        /// </summary>
        public ImageItem(string imgUrl, string alt, string tooltip)
        {
            this.ImageUrl = imgUrl;
            this.AltText = alt;
            this.ToolTip = tooltip;
        }

        /// <summary>
        /// Gets/Sets a value that represents the source (URL) of an image.
        /// </summary>
        [LocalizedDescription("LD_P_ImageUrl")]
        [LocalizedCategory("LC_Images")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectImageUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [UrlProperty()]
        [DefaultValue("")]
        public string ImageUrl
        {
            get
            {
                // ImageItem uses slots 5 through 11 (ImageUrl 5, AltText 6, HoverImageUrl 7,
                // CssClass 8, SelectedCssClass 9, HoverCssClass 10, DisabledCssClass 11), all
                // within the PropCount of 12.
                return GetValue<String>(5, String.Empty);
            }

            set
            {
                SetValue(5, value);
            }
        }

        /// <summary>
        /// Gets/Sets a value of the alt text property. The alt text depends on the displayed image.
        /// </summary>
        [LocalizedDescription("LD_P_AltText")]
        [LocalizedCategory("LC_Accessibility")]
        [DefaultValue("")]
        public string AltText
        {
            get
            {
                return GetValue<String>(6, String.Empty);
            }

            set
            {
                SetValue(6, value);
            }
        }

        /// <summary>
        /// Gets/Sets an image URL that represents the image in a hover state.
        /// </summary>
        [LocalizedDescription("LD_P_HoverUrl")]
        [LocalizedCategory("LC_Images")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.CollectionObjectImageUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [UrlProperty()]
        [DefaultValue("")]
        public string HoverImageUrl
        {
            get
            {
                return GetValue<String>(7, String.Empty);
            }

            set
            {
                SetValue(7, value);
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether an image is selected.
        /// </summary>
        [LocalizedDescription("LD_P_Selected")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(false)]
        public bool Selected
        {
            get
            {
                // Selection is read from the Selected client UI flag, which defaults to false.
                return GetValue<bool>(ClientUIFlags.Selected, false, ClientUIFlagType.Boolean);
            }

            // The setter does not write the flag itself; it hands the item's Index and the new
            // value to the viewer's SetSelectedItem. Setting Selected on an item with no
            // ControlMain, for example one not yet added to a viewer, has no effect.
            // UpdateSelectedState is the path that writes the flag directly.
            set
            {
                if (ControlMain != null)
                {
                    ((WebImageViewer)ControlMain).SetSelectedItem(this.Index, value);
                }
            }
        }

        /// <summary>
        /// Gets/Sets a value representing the CSS Class property for an image.
        /// </summary>
        [LocalizedDescription("LD_P_CssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                return GetValue<String>(8, String.Empty);
            }

            set
            {
                SetValue(8, value);
            }
        }
        
		/// <summary>
        /// Gets/Sets a value representing the CSS Class property for an image when disabled.
        /// </summary>
        [LocalizedDescription("LD_P_DisabledCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string DisabledCssClass
        {
            get
            {
                return GetValue<String>(11, String.Empty);
            }

            set
            {
				SetValue(11, value);
            }
        }

        /// <summary>
        /// Gets/Sets a value representing the CSS Class property for an image when it is selected.
        /// </summary>
        [LocalizedDescription("LD_P_SelectedCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string SelectedCssClass
        {
            get
            {
                return GetValue<String>(9, String.Empty);
            }

            set
            {
                SetValue(9, value);
            }
        }

        /// <summary>
        /// Gets/Sets a value representing the CSS Class property for an image in a hover state.
        /// </summary>
        [LocalizedDescription("LD_P_HoverCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string HoverCssClass
        {
            get
            {
                return GetValue<String>(10, String.Empty);
            }

            set
            {
                SetValue(10, value);
            }
        }

        /// <summary>
        /// Gets an index of a created image item.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get
            {
                // The position is found by asking the owning collection for IndexOf.
                ImageItemCollection imageItems = this.Owner as ImageItemCollection;
                if (imageItems != null)
                {
                    return imageItems.IndexOf(this);
                }
                // An item whose owner is not an ImageItemCollection, including a detached item,
                // reports -1.
                return -1;
            }
        }

        protected override int PropCount
        {
            get { return 12; }
        }

        /// <summary>
        /// The item's address is its index as text, formatted with the installed UI culture; the
        /// third item in the collection has the address "2", and a detached item has "-1".
        /// </summary>
        protected internal override string FullAddress
        {
            get
            {
                return Index.ToString(CultureInfo.InstalledUICulture);
            }
        }

        /// <summary>
        /// Sends a client-only fullCssClass built by the viewer's style bot from the orientation's
        /// image role (Image when horizontal, Image_Vert otherwise) combined with this item's
        /// CssClass. ControlMain is cast to WebImageViewer without a check, so the item must belong
        /// to a viewer when its client properties are saved.
        /// </summary>
        protected override void SaveClientProperties()
        {
            WriteClientOnlyProperty("fullCssClass",
                ((WebImageViewer)ControlMain).RunBot.
                StyleBot.GetStyleClassString(
                ((WebImageViewer)ControlMain).Orientation == Orientation.Horizontal ? AppStyleRoleIndex.Image : AppStyleRoleIndex.Image_Vert,
                CssClass));
            base.SaveClientProperties();
        }
        /// <summary>
        /// The explicit ICloneable implementation forwards to the typed Clone so both paths return
        /// the same kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Retrieves a copy of an image item.
        /// </summary>
        /// <returns></returns>
        public ImageItem Clone()
        {
            // The copy receives alt text, Enabled, image URL, navigate URL, tooltip and target.
            // HoverImageUrl, the CSS class slots and selection are not assigned, so they start at
            // their defaults in the copy. The new item has no owner, so its Index is -1 until it
            // is added to a collection.
            return new ImageItem(null, null, null)
            {
                AltText = this.AltText,
                Enabled = this.Enabled,
                ImageUrl = this.ImageUrl,
                NavigateUrl = this.NavigateUrl,
                ToolTip = this.ToolTip,
                Target = this.Target
            };
        }

        /// <summary>
        /// Base flags are applied first. After that each item is made selectable and visible, and
        /// dragging and dropping are turned off.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();
            EnsureFlag(ClientUIFlags.Selectable, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Visible, DefaultableBoolean.True);
        }

        /// <summary>
        /// Writes the Selected flag directly, without going through the viewer's SetSelectedItem as
        /// the Selected setter does.
        /// </summary>
        internal void UpdateSelectedState(bool value)
        {
            SetValue(ClientUIFlags.Selected, value);
        }

        /// <summary>
        /// Applies a dictionary of property changes received in a callback to this item through the
        /// base transaction loader.
        /// </summary>
        internal void LoadCallbackProps(Dictionary<string, object> list)
        {
            LoadClientPropsTransactionList(list);
        }

        #region INamingContainer Inteface requirements

        /// <summary>
        /// The template members always report that there is no template: Template is null,
        /// HasTemplate is false and TemplateId is empty. They are hidden from designers and
        /// serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]

        public ITemplate Template
        {
            get
            {
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]

        public bool HasTemplate
        {
            get
            {
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]

        public string TemplateId
        {
            get
            {
                return string.Empty;
            }
        }


        #endregion
    }

    // ImageItemBinding
    /// <summary>
    /// Provides one-way (individual image items from data source) and two-way (individual image items and a selected image) data-binding mode.
    /// </summary>

    public class ImageItemBinding : ListItemBinding
    {
        /// <summary>
        /// Descriptors are resolved once in PreBind and reused for every bound record. A descriptor
        /// is null when its field name is empty or no matching column was found, and BindValue then
        /// leaves that property alone.
        /// </summary>
        private PropertyDescriptor _imageUrlDescriptor;
        private PropertyDescriptor _hoverUrlDescriptor;
        private PropertyDescriptor _altTextDescriptor;

        #region Properties

        /// <summary>
        /// Gets/Sets a column in the data source that represents the ImageUrl property in an ImageItem.
        /// </summary>
        [LocalizedDescription("LD_P_ImageUrlField")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ImageUrlField
        {
            get
            {
                // The three field names are stored under the keys "I1", "I2" and "I3"; each
                // defaults to an empty string.
                return GetValue("I1", string.Empty);
            }

            set
            {
                SetValue("I1", value);
            }
        }

        /// <summary>
        /// Gets/Sets a column in the data source that represents the HoverImageUrl property in an ImageItem.
        /// </summary>
        [LocalizedDescription("LD_P_HoverUrlField")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string HoverUrlField
        {
            get
            {
                return GetValue("I2", string.Empty);
            }
            set
            {
                SetValue("I2", value);
            }
        }
        /// <summary>
        /// Gets/Sets a column in the data source that represents the AltText column in an ImageItem.
        /// </summary>
        [LocalizedDescription("LD_P_AltTextField")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string AltTextField
        {
            get
            {
                return GetValue("I3", string.Empty);
            }
            set
            {
                SetValue("I3", value);
            }
        }

        #endregion //Properties

        /// <summary>
        /// Base setup runs first. Then each configured column name is resolved to a property
        /// descriptor with Find ignoring case, so "imageurl" matches a column named "ImageUrl".
        /// Doing this once keeps BindValue from searching the descriptors for every record.
        /// </summary>
        protected override void PreBind(PropertyDescriptorCollection descriptors)
        {
            base.PreBind(descriptors);

            // An empty or null field name skips the lookup, so that item property is not bound.
            if (string.IsNullOrEmpty(this.ImageUrlField) == false)
            {
                this._imageUrlDescriptor = descriptors.Find(this.ImageUrlField, true);
            }
            if (string.IsNullOrEmpty(this.HoverUrlField) == false)
            {
                this._hoverUrlDescriptor = descriptors.Find(this.HoverUrlField, true);
            }
            if (string.IsNullOrEmpty(this.AltTextField) == false)
            {
                this._altTextDescriptor = descriptors.Find(this.AltTextField, true);
            }
        }

        /// <summary>
        /// The base binds the common list-item values first. The cast to ImageItem throws if any
        /// other object type is passed in.
        /// </summary>
        protected override void BindValue(IDataObject webObject, object value)
        {
            base.BindValue(webObject, value);
            ImageItem webItem = (ImageItem)webObject;

            if (this._imageUrlDescriptor != null)
            {
                // The column value is cast to string, so a non-string column throws
                // InvalidCastException, while a null cell passes as null.
                string rvalue = (string)this._imageUrlDescriptor.GetValue(value);
                // ImageUrl is overwritten only by a non-empty value, so an empty or null cell
                // keeps the URL the item already had. Hover URL and alt text below are assigned as
                // they come, null included.
                if (!string.IsNullOrEmpty(rvalue))
                    webItem.ImageUrl = rvalue;
            }
            if (this._hoverUrlDescriptor != null)
            {
                webItem.HoverImageUrl = (string)this._hoverUrlDescriptor.GetValue(value);
            }
            if (this._altTextDescriptor != null)
            {
                webItem.AltText = (string)this._altTextDescriptor.GetValue(value);
            }
        }
    }

    // ImageItemCollection
    /// <summary>
    /// Defined for data binding a collection of ImageItems.
    /// </summary>

    public class ImageItemCollection : ListItemCollection
    {
        /// <summary>
        /// After the internal add, the collection is marked dirty when view state is being tracked,
        /// so the new item is recorded in view state; before tracking starts, no dirty mark is set.
        /// </summary>
        public void Add(ImageItem image)
        {
            InternalAdd(image);
            if (((IStateManager)this).IsTrackingViewState)
            {
                this.SetDirty();
            }
        }
        /// <summary>
        /// Gets the ordinal position of the specified item.
        /// </summary>
        /// <param name="item">the item to locate</param>
        new public int IndexOf(ImageItem item)
        {
            // Hides the base IndexOf with a typed overload; ImageItem.Index depends on this
            // lookup.
            return base.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the specified position in the collection
        /// </summary>
        /// <param name="index">the position in the collection, where the item is added</param>
        /// <param name="item">the item to add</param>
        new public void Insert(int index, ImageItem item)
        {
            // Delegates to InternalInsert at the given position.
            InternalInsert(index, item);
        }

        /// <summary>
        /// Indicates whether an item is already in the collection
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True if the item is already in the collection; otherwise false</returns>
        new public bool Contains(ImageItem item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        /// <param name="item">The item to remove</param>
        new public void Remove(ImageItem item)
        {
            // Delegates to InternalRemove.
            InternalRemove(item);
        }

        /// <summary>
        /// Gets/Sets an item at the specified position in the collection
        /// </summary>
		public new ImageItem this[int index]
        {
            get
            {
                // The getter casts the stored element to ImageItem, so an element of any other
                // type throws InvalidCastException.
                return (ImageItem)base[index];
            }

            set
            {
                base[index] = value;
            }
        }
    }

    // ImageViewerBot
    public class ImageViewerBot : ListBot
    {
        /// <summary>
        /// The cast uses as, so this field is null when the control main is not a WebImageViewer;
        /// every save and load method below dereferences it.
        /// </summary>
        WebImageViewer _imageViewer;

        public ImageViewerBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            this._imageViewer = iControlMain as WebImageViewer;
        }

        #region Script Saving

        /// <summary>
        /// Base collections are written first and the image items are appended as one list after
        /// them, so the client sees the items after the base entries.
        /// </summary>
        protected override void SaveClientCollections(System.Collections.ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);

            ArrayList items = new ArrayList();
            // The items are copied into a new ArrayList in collection order, which the client
            // receives as the item list.
            foreach (ImageItem item in this._imageViewer.Items)
            {
                items.Add(item);
            }

            collectionList.Add(items);
        }

        /// <summary>
        /// The five objects go in a fixed order: header, footer, scroll animations, next button,
        /// previous button, all before the base's objects. LoadClientObjects reads indexes 0 to 4
        /// in this same order.
        /// </summary>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            propertyObjectList.Add(this._imageViewer.Header);
            propertyObjectList.Add(this._imageViewer.Footer);
            propertyObjectList.Add(this._imageViewer.ScrollAnimations);
            propertyObjectList.Add(this._imageViewer.NextButton);
            propertyObjectList.Add(this._imageViewer.PreviousButton);
            base.SaveClientObjects(propertyObjectList);
        }

        /// <summary>
        /// A disabled viewer writes Enabled as an explicit False so the client receives the
        /// disabled state.
        /// </summary>
        protected override void SaveClientProperties()
        {
            if (this._imageViewer.Enabled == false)
            {
                this.SetValue(ClientUIFlags.Enabled, DefaultableBoolean.False);
            }


            // Chooses the horizontal or vertical role set for the four image class strings. The
            // client receives them under the same keys imgH, imgOH, imgS and imgD whatever the
            // orientation.
            if (this._imageViewer.Orientation == Orientation.Horizontal)
            {
                WriteClientOnlyProperty("imgH", StyleBot.GetStyleClassString(AppStyleRoleIndex.Image));
                WriteClientOnlyProperty("imgOH", StyleBot.GetStyleClassString(AppStyleRoleIndex.OtherImageHover));
                WriteClientOnlyProperty("imgS", StyleBot.GetStyleClassString(AppStyleRoleIndex.ImageSelected));
                WriteClientOnlyProperty("imgD", StyleBot.GetStyleClassString(AppStyleRoleIndex.ImageDisabled));
            }
            else
            {
                WriteClientOnlyProperty("imgH", StyleBot.GetStyleClassString(AppStyleRoleIndex.Image_Vert));
                WriteClientOnlyProperty("imgOH", StyleBot.GetStyleClassString(AppStyleRoleIndex.OtherImageHover_Vert));
                WriteClientOnlyProperty("imgS", StyleBot.GetStyleClassString(AppStyleRoleIndex.ImageSelected_Vert));
                WriteClientOnlyProperty("imgD", StyleBot.GetStyleClassString(AppStyleRoleIndex.ImageDisabled_Vert));
            }

            // res is the application root resolved from "~" relative to the page. ti is the tab
            // index formatted without a culture argument.
            WriteClientOnlyProperty("res", this.Control.Page.ResolveClientUrl("~"));
            WriteClientOnlyProperty("ti", this._imageViewer.TabIndex.ToString());

            // The open-hand and closed-hand cursor URLs come from the embedded resources named in
            // ImageViewerAssemblyRef.
            this.WriteClientOnlyProperty("ohc", this._imageViewer.Page.ClientScript.GetWebResourceUrl(typeof(WebImageViewer), ImageViewerAssemblyRef.OpenHandCursor));
            this.WriteClientOnlyProperty("chc", this._imageViewer.Page.ClientScript.GetWebResourceUrl(typeof(WebImageViewer), ImageViewerAssemblyRef.CloseHandCursor));

            base.SaveClientProperties();
        }

        #endregion //Script Saving

        #region State Management

        /// <summary>
        /// The saved view state is a three-element array: [0] next button, [1] previous button, [2]
        /// base state. LoadViewState reads these same indexes, so their order must not change.
        /// </summary>
        protected override object SaveViewState()
        {
            return new object[] {
                ((IStateManager)this._imageViewer.NextButton).SaveViewState(),
                ((IStateManager)this._imageViewer.PreviousButton).SaveViewState(),
                base.SaveViewState()};
            
        }

        /// <summary>
        /// data[0] must be a dictionary mapping item keys to property arrays. Each key is resolved
        /// to an item, and a key that resolves to null is skipped without error.
        /// </summary>
        protected override void LoadClientCollections(object[] data)
        {
            Dictionary<string, object> collectionData = data[0] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> item in collectionData)
            {
                ImageItem webObject = (ImageItem)ResolveItem(item.Key);
                if (webObject != null)
                {
                    ((IClientState)webObject).LoadClientProperties(item.Value as object[]);
                }
            }
        }

        /// <summary>
        /// Reads objects[0] to objects[4] in the order SaveClientObjects wrote them. A slot that is
        /// not an object array arrives as null.
        /// </summary>
        protected override int LoadClientObjects(object[] objects)
        {
            ((IClientState)this._imageViewer.Header).LoadClientState(objects[0] as object[]);
            ((IClientState)this._imageViewer.Footer).LoadClientState(objects[1] as object[]);
            ((IClientState)this._imageViewer.ScrollAnimations).LoadClientState(objects[2] as object[]);           
            ((IClientState)this._imageViewer.NextButton).LoadClientState(objects[3] as object[]);
            ((IClientState)this._imageViewer.PreviousButton).LoadClientState(objects[4] as object[]);

            return 4;
        }

        /// <summary>
        /// Loads the transaction lists of the same five objects in the same order as the other load
        /// and save methods, passing false each time.
        /// </summary>
        protected override void LoadClientObjectsTransactionList()
        {
            ((IClientState)this._imageViewer.Header).LoadTransationList(false);
            ((IClientState)this._imageViewer.Footer).LoadTransationList(false);
            ((IClientState)this._imageViewer.ScrollAnimations).LoadTransationList(false);           
            ((IClientState)this._imageViewer.NextButton).LoadTransationList(false);
            ((IClientState)this._imageViewer.PreviousButton).LoadTransationList(false);
        }

        /// <summary>
        /// Unpacks the array built by SaveViewState: the two buttons first, then the base state
        /// from index 2.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            object[] states = (object[])savedState;

            ((IStateManager)this._imageViewer.NextButton).LoadViewState(states[0]);
            ((IStateManager)this._imageViewer.PreviousButton).LoadViewState(states[1]);

            base.LoadViewState(states[2]);
        }

        #endregion //State Management

        /// <summary>
        /// The client behavior is named after the control's ID, and its type is the client class
        /// name string, which must match the type defined in the registered script.
        /// </summary>
        protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebImageViewer";
        }

        /// <summary>
        /// The shared animation script is added before the viewer script. Each reference is given
        /// the debug and release folder names together with the file name.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js"));
            scriptReferences.Add(this.ResolveScriptReference(ImageViewerAssemblyRef.ImageViewFolder, ImageViewerAssemblyRef.ImageViewFolder_release, ImageViewerAssemblyRef.ImageView));
        }

        /// <summary>
        /// Reports seven property slots for the viewer's own client state.
        /// </summary>
        protected override int PropCount
        {
            get { return 7; }
        }

        /// <summary>
        /// Viewer defaults after the base's: enabled, hoverable and selectable, with dragging and
        /// dropping off.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();

            EnsureFlag(ClientUIFlags.Enabled, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Hoverable, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Selectable, DefaultableBoolean.True);
        }

        /// <summary>
        /// Returns true only when view state is disabled and Items is empty, asking the base to
        /// defer post data processing. In every other case processing runs normally.
        /// </summary>
        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                if (this._imageViewer.EnableViewState == false && this._imageViewer.Items.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Handles the flags property (index 0) when the posted integer has the Selected bit set.
        /// It queues a (0, args) pair for RaisePostDataChangedEvent and returns true, so the base
        /// does not handle it. Any other change goes to the base. The value must be a boxed int or
        /// the cast throws.
        /// </summary>
        protected override bool FormatCollectionEvent(ListItem item, int propIndex, object value)
        { 
            if(propIndex == 0 && StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected))
            {
                ImageItemEventArgs args = new ImageItemEventArgs((ImageItem)item);
                EventList.Add(new Pair(propIndex, args));
                return true;
            }

            return base.FormatCollectionEvent(item, propIndex, value);
        }

        /// <summary>
        /// Raises the queued events in queue order. An int key of 0 fires OnSelectedIndexChanged.
        /// The string keys "added", "removed" and "inserted" fire the matching item events. Any
        /// other key is ignored. Args are read with as, so a pair whose second value is not
        /// ImageItemEventArgs passes null to the handler.
        /// </summary>
        protected override void RaisePostDataChangedEvent()
        {
            foreach (Pair item in EventList)
            {
                if (item.First is int)
                {
                    if ((int)item.First == 0)
                    {
                        this._imageViewer.OnSelectedIndexChanged(item.Second as ImageItemEventArgs);
                    }
                }
                else if (item.First is string)
                {
                    switch ((string)item.First)
                    {
                        case "added":
                            this._imageViewer.OnItemAdded(item.Second as ImageItemEventArgs);
                            break;
                        case "removed":
                            this._imageViewer.OnItemRemoved(item.Second as ImageItemEventArgs);
                            break;
                        case "inserted":
                            this._imageViewer.OnItemInserted(item.Second as ImageItemEventArgs);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Declares the style roles: the horizontal set first, then a _Vert copy of each role in
        /// the same order. The result ties them to the "WebImageViewer" name, the
        /// ig_imageViewer.css file and the "igiv_" class prefix.
        /// </summary>
        protected override AppStyling.AppStyleInfo AppStyleInfo()
        {
            AppStyling.RoleInfo[] roleInfo = new AppStyling.RoleInfo[] 
            {new AppStyling.RoleInfo("Control",0,null,0), 

            new AppStyling.RoleInfo("HeaderPadding",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContentArea",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContentLeft",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContent",9,null,0), 
            new AppStyling.RoleInfo("HeaderContentRight",-1,null,0), 
            new AppStyling.RoleInfo("HeaderArea",-1,null,0),

            new AppStyling.RoleInfo("FooterPadding",-1,null,0), 
            new AppStyling.RoleInfo("FooterContentArea",-1,null,0), 
            new AppStyling.RoleInfo("FooterContentLeft",-1,null,0), 
            new AppStyling.RoleInfo("FooterContent",10,null,0), 
            new AppStyling.RoleInfo("FooterContentRight",-1,null,0),
            new AppStyling.RoleInfo("FooterArea",-1,null,0),

            new AppStyling.RoleInfo("EdgeTop",-1,null,0), 
            new AppStyling.RoleInfo("EdgeLeft",-1,null,0), 
            new AppStyling.RoleInfo("EdgeBottom",-1,null,0), 
            new AppStyling.RoleInfo("EdgeRight",-1,null,0), 
            new AppStyling.RoleInfo("CornerTopLeft",-1,null,0), 
            new AppStyling.RoleInfo("CornerTopRight",-1,null,0), 
            new AppStyling.RoleInfo("CornerBottomLeft",-1,null,0), 
            new AppStyling.RoleInfo("CornerBottomRight",-1,null,0),

            new AppStyling.RoleInfo("PrevButtonArea",-1,null,0), 
            new AppStyling.RoleInfo("PrevButton",2,null,0), 
            new AppStyling.RoleInfo("NextButtonArea",-1,null,0), 
            new AppStyling.RoleInfo("NextButton",2,null,0), 

            new AppStyling.RoleInfo("ImageAreaContainer",-1,null,0), 
            new AppStyling.RoleInfo("ImageArea",-1,null,0), 

            new AppStyling.RoleInfo("Image",-1,null,0), 
            new AppStyling.RoleInfo("ImageSelected",-1,null,0), 
            new AppStyling.RoleInfo("ImageHover",-1,null,0), 
            new AppStyling.RoleInfo("OtherImageHover",-1,null,0), 
            new AppStyling.RoleInfo("ImageDisabled",-1,null,0), 


            new AppStyling.RoleInfo("Control_Vert",0,null,0), 

            new AppStyling.RoleInfo("HeaderPadding_Vert",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContentArea_Vert",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContentLeft_Vert",-1,null,0), 
            new AppStyling.RoleInfo("HeaderContent_Vert",9,null,0), 
            new AppStyling.RoleInfo("HeaderContentRight_Vert",-1,null,0), 
            new AppStyling.RoleInfo("HeaderArea_Vert",-1,null,0), 

            new AppStyling.RoleInfo("FooterPadding_Vert",-1,null,0), 
            new AppStyling.RoleInfo("FooterContentArea_Vert",-1,null,0), 
            new AppStyling.RoleInfo("FooterContentLeft_Vert",-1,null,0), 
            new AppStyling.RoleInfo("FooterContent_Vert",10,null,0), 
            new AppStyling.RoleInfo("FooterContentRight_Vert",-1,null,0), 
            new AppStyling.RoleInfo("FooterArea_Vert",-1,null,0), 

            new AppStyling.RoleInfo("EdgeTop_Vert",-1,null,0), 
            new AppStyling.RoleInfo("EdgeLeft_Vert",-1,null,0), 
            new AppStyling.RoleInfo("EdgeBottom_Vert",-1,null,0), 
            new AppStyling.RoleInfo("EdgeRight_Vert",-1,null,0), 
            new AppStyling.RoleInfo("CornerTopLeft_Vert",-1,null,0), 
            new AppStyling.RoleInfo("CornerTopRight_Vert",-1,null,0), 
            new AppStyling.RoleInfo("CornerBottomLeft_Vert",-1,null,0), 
            new AppStyling.RoleInfo("CornerBottomRight_Vert",-1,null,0), 

            new AppStyling.RoleInfo("PrevButtonArea_Vert",-1,null,0), 
            new AppStyling.RoleInfo("PrevButton_Vert",2,null,0), 
            new AppStyling.RoleInfo("NextButtonArea_Vert",-1,null,0), 
            new AppStyling.RoleInfo("NextButton_Vert",2,null,0), 

            new AppStyling.RoleInfo("ImageAreaContainer_Vert",-1,null,0), 
            new AppStyling.RoleInfo("ImageArea_Vert",-1,null,0), 

            new AppStyling.RoleInfo("Image_Vert",-1,null,0), 
            new AppStyling.RoleInfo("ImageSelected_Vert",-1,null,0), 
            new AppStyling.RoleInfo("ImageHover_Vert",-1,null,0), 
            new AppStyling.RoleInfo("OtherImageHover_Vert",-1,null,0), 
            new AppStyling.RoleInfo("ImageDisabled_Vert",-1,null,0) 
            };

            return new AppStyling.AppStyleInfo("WebImageViewer", "ig_imageViewer.css", "igiv_", roleInfo);
        }
    }
}
