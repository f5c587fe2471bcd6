/*
 * A list control that shows a collection of image items with next and previous buttons, header and
 * footer caption areas and scroll animation settings. Simple settings are kept in the RunBot's
 * value store, and the Orientation setter picks the default images for both buttons. Selection
 * lives on the items themselves and SetSelectedItem keeps at most one item selected when it
 * selects. During a callback, CallbackCreated changes Items according to the requested type and
 * queues named event pairs in RunBot.EventList. It also stores any added or inserted items under
 * "newItems" in the context. CallbackRender then returns client state, rendered contents and, when
 * "newItems" is present in the same context, the new items' full addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web.UI;
using Infragistics.Web.UI.DataControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.PerAppFramework;
using Infragistics.Web.Resources;
using Infragistics.Web.UI.Framework.Data;
using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// The factory overrides below replace the base list control's collection, item, binding,
	/// binding manager, renderer, bot and client events with image-viewer types, so everything the
	/// base creates is of those types.
	/// </summary>
	[ParseChildren(true)]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[ToolboxData("<{0}:WebImageViewer runat=\"server\" Width=\"500px\" Height=\"150px\" ></{0}:WebImageViewer>")]
    [PersistChildren(false)]
    [Designer("Infragistics.Web.UI.Design.ImageViewerDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [UltraLicense("WebImageViewer")]
	public class WebImageViewer : ListControl
	{
		#region Images
		/// <summary>
		/// Default image file names for the horizontal layout; the Orientation setter passes each
		/// button's four names to SetupDefaultImages in the order normal, hover, pressed, disabled.
		/// </summary>
		internal const string NextButtonImageUrl_Horizontal = "igiv_H_NextButton.png";
		internal const string PreviousButtonImageUrl_Horizontal = "igiv_H_PrevButton.png";
		internal const string NextButtonHoverImageUrl_Horizontal = "igiv_H_NextButtonHover.png";
		internal const string PreviousButtonHoverImageUrl_Horizontal = "igiv_H_PrevButtonHover.png";
		internal const string NextButtonPressedImageUrl_Horizontal = "igiv_H_NextButtonPressed.png";
		internal const string PreviousButtonPressedImageUrl_Horizontal = "igiv_H_PrevButtonPressed.png";
		internal const string NextButtonDisabledImageUrl_Horizontal = "igiv_H_NextButtonDisabled.png";
		internal const string PreviousButtonDisabledImageUrl_Horizontal = "igiv_H_PrevButtonDisabled.png";

		/// <summary>
		/// Same four-state sets for the vertical layout, used for any orientation other than
		/// Horizontal.
		/// </summary>
		internal const string NextButtonImageUrl_Vertical = "igiv_V_NextButton.png";
		internal const string PreviousButtonImageUrl_Vertical = "igiv_V_PrevButton.png";
		internal const string NextButtonHoverImageUrl_Vertical = "igiv_V_NextButtonHover.png";
		internal const string PreviousButtonHoverImageUrl_Vertical = "igiv_V_PrevButtonHover.png";
		internal const string NextButtonPressedImageUrl_Vertical = "igiv_V_NextButtonPressed.png";
		internal const string PreviousButtonPressedImageUrl_Vertical = "igiv_V_PrevButtonPressed.png";
		internal const string NextButtonDisabledImageUrl_Vertical = "igiv_V_NextButtonDisabled.png";
		internal const string PreviousButtonDisabledImageUrl_Vertical = "igiv_V_PrevButtonDisabled.png";
		#endregion


        #region Constructor
        /// <summary>
        /// Nothing is set up here; header, footer, buttons and scroll animations are each created
        /// on first access to their properties.
        /// </summary>
        public WebImageViewer()
		{
			
		}
        #endregion //Constructor

        #region Properties

        #region Public

        #region Orientation

        [LocalizedCategory("LC_Layout")]
        [DefaultValue(Orientation.Horizontal)]
        [LocalizedDescription("LD_P_ImageOrientation")]
        public Orientation Orientation
        {
            get
            {
                // Returns Horizontal when no value has been stored yet.
                return (Orientation)RunBot.GetValue(1, Orientation.Horizontal);
            }
            set
            {
                // The value is stored before the buttons are touched, so when a button getter
                // creates its button and re-applies Orientation, it reads this new value.
                RunBot.SetValue(1, value);
                // Only Horizontal gets the horizontal images; every other value, including one
                // cast from an out-of-range number, gets the vertical set.
                if (value == Orientation.Horizontal)
                {
                    NextButton.SetupDefaultImages(NextButtonImageUrl_Horizontal, NextButtonHoverImageUrl_Horizontal, NextButtonPressedImageUrl_Horizontal, NextButtonDisabledImageUrl_Horizontal);
                    PreviousButton.SetupDefaultImages(PreviousButtonImageUrl_Horizontal, PreviousButtonHoverImageUrl_Horizontal, PreviousButtonPressedImageUrl_Horizontal, PreviousButtonDisabledImageUrl_Horizontal);
                }
                else
                {
                    NextButton.SetupDefaultImages(NextButtonImageUrl_Vertical, NextButtonHoverImageUrl_Vertical, NextButtonPressedImageUrl_Vertical, NextButtonDisabledImageUrl_Vertical);
                    PreviousButton.SetupDefaultImages(PreviousButtonImageUrl_Vertical, PreviousButtonHoverImageUrl_Vertical, PreviousButtonPressedImageUrl_Vertical, PreviousButtonDisabledImageUrl_Vertical);
                }
            }
        }
        #endregion Orientation

        #region EnableDragScrolling
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_EnableDragScrolling")]
        public bool EnableDragScrolling
        {
            get
            {
                // Drag scrolling is on unless it is explicitly turned off.
                return RunBot.GetValue(4, true);
            }
            set
            {
                RunBot.SetValue(4, value);
            }
        }
        #endregion EnableDragScrolling

        #region WrapAround
        [LocalizedDescription("LD_P_WrapAround")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public bool WrapAround
        {
            get
            {
                // Wrapping defaults to true when nothing has been stored.
                return RunBot.GetValue(5, true);
            }
            set
            {
                RunBot.SetValue(5, value);
            }
        }
        #endregion WrapAround 

        #region EnableInitialFadeAnimation
        [LocalizedDescription("LD_P_EnableInitialFadeAnimation")]
        [LocalizedCategory("LC_Behavior")]
        [DefaultValue(true)]
        public bool EnableInitialFadeAnimation
        {
            get 
            {
                // The initial fade also defaults to true.
                return RunBot.GetValue(6, true);
            }
            set
            {
                RunBot.SetValue(6, value);
            }
        }
        #endregion EnableInitialFadeAnimation

        #region SelectedIndex

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                // Scans the items in order and returns the Index of the first one marked selected,
                // so the result depends on the items and not on a stored number.
                foreach (ImageItem item in this.Items)
                {
                    if (item.Selected)
                        return item.Index;
                }

                // Reached when the collection is empty or no item is selected.
                return -1;
            }
            set
            {
                // Out-of-range values are ignored. For example, with 3 items, setting 5 changes
                // nothing and setting -1 deselects every item.
                this.SetSelectedItem(value, true);
            }
        }

        #endregion SelectedIndex

        #region SelectedItem

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public ImageItem SelectedItem
        {
            get
            {
                // Returns the first selected item found by the same scan as SelectedIndex.
                foreach (ImageItem item in this.Items)
                {
                    if (item.Selected)
                        return item;
                }

                return null;
            }
            set
            {
                // Null deselects every item, because -1 takes the clear-all branch of
                // SetSelectedItem.
                if (value == null)
                {                    
                    this.SetSelectedItem(-1, false);
                    return;
                }

                // Only the item's Index is used. An item whose Index is 2 selects whatever sits at
                // position 2 of this collection.
                this.SetSelectedItem(value.Index, true);
            }
        }

        #endregion SelectedItem

        #region Header
        [LocalizedDescription("LD_P_Header")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CaptionArea Header
        {
            get
            {
                // Created on first access; EnsureTemplates reads this property, so calling it also
                // creates the header.
                if (_header == null)
                {
                    _header = new CaptionArea();
                }

                return _header;
            }
        }

        #endregion Header

        #region Footer
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_P_Footer")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CaptionArea Footer
        {
            get
            {
                // Lazily created in the same way as the header.
                if (_footer == null)
                {
                    _footer = new CaptionArea();
                }

                return _footer;
            }
        }
        #endregion Footer

        #region ImageItemBinding

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_P_ImageItemBinding")]
        public ImageItemBinding ImageItemBinding
        {
            get
            {
                // The `as` cast yields null if the base binding is of another type;
                // CreateDataBinding below supplies an ImageItemBinding.
                return this.ItemBinding as ImageItemBinding;
            }
        }
        #endregion

        #region NextButton
        [LocalizedDescription("LD_P_NextButton")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DisabledImageButton NextButton
        {
            get
            {
                if (_nextButton == null)
                {
                    // The field must be assigned before Orientation is re-applied. The setter
                    // reads NextButton again, and with the field still null it would create
                    // another button and recurse without end.
                    _nextButton = new DisabledImageButton(this.RunBot, "next", SR.GetString("LS_IV_NextButton_Alt"));
                    // Re-applying the current orientation gives the new button its default images.
                    // The setter also reads PreviousButton, which may create that button as well.
                    this.Orientation = Orientation;                    
                }

                return _nextButton;
            }
        }
        #endregion NextButton

        #region PreviousButton
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_P_PreviousButton")]
        public DisabledImageButton PreviousButton
        {
            get
            {
                if (_prevButton == null)
                {
                    // The previous button is built like the next one but with the "prev" key and
                    // its own localized alternate text.
                    _prevButton = new DisabledImageButton(this.RunBot, "prev", SR.GetString("LS_IV_PrevButton_Alt"));
                    // Same ordering rule as for the next button: the assignment above ends the
                    // recursion through the Orientation setter.
                    this.Orientation = Orientation;                    
                }

                return _prevButton;
            }
        }
        #endregion PreviousButton

        #region ItemTemplate
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ITemplate ItemTemplate
        {
            get
            {
                // Passes straight through to the base; the attributes on this override keep it out
                // of the property grid, editor browsing and designer serialization.
                return base.ItemTemplate;
            }
            set
            {
                base.ItemTemplate = value;
            }
        }

        #endregion ItemTemplate

        #region Items
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.Web.UI.Design.ItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_P_Items")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new ImageItemCollection Items
        {
            get
            {
                // Hides the base Items with a typed view. CreateItemsCollection returns an
                // ImageItemCollection, so the cast matches the collection the base builds through
                // it.
                return base.Items as ImageItemCollection;
            }
        }
        #endregion Collection

        #region ScrollAnimations
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ScrollAnimations")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ScrollAnimations ScrollAnimations
        {
            get
            {
                // Created on first access and kept in _scrollAnimations for later reads.
                if (_scrollAnimations == null)
                    _scrollAnimations = new ScrollAnimations();

                return _scrollAnimations;
            }
        }
        #endregion
        #endregion


        #region Internal
        #region CaptionClientEventsObj
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ImageViewerClientEvents ClientEvents
		{
			get
			{
				// The cast through object compiles whatever static type the base method returns.
				// It throws InvalidCastException at run time unless the object really is an
				// ImageViewerClientEvents, which is the type CreateClientEvents returns.
				return (ImageViewerClientEvents)(object)GetClientEventsObject();
			}
		}
        #endregion CaptionClientEventsObj
        #endregion Internal

        #endregion

        #region Methods

        #region Protected

        #region CreateItemsCollection
        /// <summary>
        /// Returns an instance of the ObjectCollection.
        /// It is used to create a collection of the UIObjects that can
        /// only contain a certain type of UIObject
        /// </summary>
        protected internal override ObjectCollection CreateItemsCollection(CollectionUIObject item)
        {
            // The parameter is not used; every call returns a new, empty typed collection.
            return new ImageItemCollection();
        }
        #endregion
        #region CreateItem
        protected internal override CollectionUIObject CreateItem()
        {
            // Each new item, including items built from data binding, is an ImageItem.
            return new ImageItem();
        }

        internal CollectionUIObject CallCreateItem()
        {
            // An assembly-level entry point to the protected CreateItem, so other types in this
            // assembly can create items the same way the control does.
            return this.CreateItem();
        }
        #endregion

        #region CreateDataBindingManager
        /// <summary>
        /// Allows a derived class to override the default data binding manager.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        protected override DataBindingManager CreateDataBindingManager(WebControl control)
        {
            // The image-viewer binding manager is built around the given control.
            return new ImageViewerDataBindingManager(control);
        }
        #endregion // CreateDataBindingManager

        #region CreateDataBinding
        /// <summary>
        /// Allows a derived class to override the default data binding.
        /// </summary>
        /// <returns></returns>
        protected override DataBinding CreateDataBinding()
        {
            // This supplies the object that the ImageItemBinding property casts back to.
            return new ImageItemBinding();
        }
        #endregion // CreateDataBinding

        #region CreateRenderer
        /// <summary>
        /// Allows the derived class to override the default renderer.
        /// </summary>
        /// <returns></returns>
        protected override RendererBase CreateRenderer()
        {
            // Rendering of the control's markup goes through the image-viewer renderer.
            return new ImageViewerRenderer();
        }
        #endregion

        #region CreateRunBot
        protected override RunBot CreateRunBot()
        {
            // The RunBot created here backs every RunBot.GetValue and SetValue call in this class
            // and receives the event pairs queued during callbacks.
            return new ImageViewerBot(this);
        }
        #endregion

        #region OnItemBound
        internal void CallOnItemBound(ImageItemEventArgs args)
        {
            // Lets assembly code raise ItemBound through the protected OnItemBound override below.
            this.OnItemBound(args);
        }
        #endregion // OnItemBound
        #region CreateClientEvents
        protected override ClientEventsBase CreateClientEvents()
		{
			// The current view-state tracking flag is handed over at creation time.
			return new ImageViewerClientEvents(this, this.IsTrackingViewState);
		}
		#endregion

        #region EnsureTemplates
        /// <summary>
        /// Each caption template is instantiated only when one is assigned and has not been
        /// instantiated yet, so repeated calls do not add its contents twice.
        /// </summary>
        public override void EnsureTemplates()
        {
            if (this.Header.Template != null && !this.Header.HasTemplate)
            {
                this.RunBot.InstantiateTemplate(this.Header, this.Header.Template);
            }
            if (this.Footer.Template != null && !this.Footer.HasTemplate)
            {
                this.RunBot.InstantiateTemplate(this.Footer, this.Footer.Template);
            }
        }
        #endregion EnsureTemplates
        #region IsOptimizeCollectionsStateSupported
        /// <summary>
        /// Indicates whether the OptimizeCollectionsState property is supported.
        /// If true, the OptimizeCollectionsState property can be changed.
        /// If false, the OptimizeCollectionsState property can't be changed as currently this isn't supported by a control.
        /// </summary>
        protected internal override bool IsOptimizeCollectionsStateSupported
        {
            get
            {
                // Returning true allows OptimizeCollectionsState to be changed for this control.
                return true;
            }
        }
        #endregion
        #endregion Protected


        #region Internal

        #region SetSelectedItem Functionality

        /// <summary>
        /// Rules: an index at or beyond Count is ignored; any negative index deselects all items; a
        /// valid index with val true selects that item alone; with val false it deselects only that
        /// item. With 4 items, (2, false) clears item 2 and leaves the others as they were.
        /// </summary>
        protected internal void SetSelectedItem(int index, bool val)
        {
            // This check runs before the negative check, so on an empty collection index 0 returns
            // at once while -1 loops over nothing.
            if (index >= this.Items.Count)
                return;

            if (index <= -1)
            {
                foreach (ImageItem item in this.Items)
                {
                    item.UpdateSelectedState(false);
                }
            }
            else
            {
                ImageItem item = this.Items[index];
                if (val)
                {
                    // All items are cleared first, so the target is the only selected item
                    // afterwards, even if several were selected before.
                    foreach (ImageItem other in this.Items)
                    {
                        other.UpdateSelectedState(false);
                    }

                    item.UpdateSelectedState(true);
                }
                else
                {
                    item.UpdateSelectedState(false);
                }
            }
        }

        #endregion SetSelectedItem Functionality

        #region OnSelectedIndexChanged
        /// <summary>
        /// The key under which SelectedIndexChanged handlers are stored in the Events list.
        /// </summary>
        private const string SelectedIndexChangedID = "SelectedIndexChanged";
		[LocalizedDescription("LD_E_SelectedIndexChanged")]
		public event Infragistics.Web.UI.ListControls.ImageItemEventHandler SelectedIndexChanged
		{
			add
			{
				// Reading ClientEvents here obtains the client-events object whenever a server
				// handler is attached.
				this.Events.AddHandler(SelectedIndexChangedID, value );
				ImageViewerClientEvents clientEvents = this.ClientEvents;
			}
			remove
			{
				this.Events.RemoveHandler(SelectedIndexChangedID, value );
			}
		}

		/// <summary>
		/// Handlers are looked up under the string key; when none is attached the lookup gives null
		/// and nothing is raised.
		/// </summary>
		protected internal virtual void OnSelectedIndexChanged(ImageItemEventArgs e)
		{
			// check to see if the event needs to be fired
			ImageItemEventHandler eh = Events[SelectedIndexChangedID] as ImageItemEventHandler;
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// True once at least one SelectedIndexChanged handler has been attached.
		/// </summary>
		protected internal bool HasSelectedIndexChanged
		{
			get
			{
				return ( Events[SelectedIndexChangedID] != null );
			}
		}
        #endregion OnSelectedIndexChanged

        #region ItemAdded
        /// <summary>
        /// The key for ItemAdded handlers; ItemRemoved and ItemInserted below follow the same add,
        /// remove and raise pattern with their own keys.
        /// </summary>
        private const string ItemAddedID = "ItemAdded";
        [LocalizedDescription("LD_E_ItemAdded")]
        public event Infragistics.Web.UI.ListControls.ImageItemEventHandler ItemAdded
        {
            add
            {
                this.Events.AddHandler(ItemAddedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(ItemAddedID, value);
            }
        }

        /// <summary>
        /// Raises ItemAdded only when a handler is present.
        /// </summary>
        protected internal virtual void OnItemAdded(ImageItemEventArgs e)
        {
            // check to see if the event needs to be fired
            ImageItemEventHandler eh = this.Events[ItemAddedID] as ImageItemEventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion ItemAdded

        #region ItemRemoved
        private const string ItemRemovedID = "ItemRemoved";
        [LocalizedDescription("LD_E_ItemRemoved")]
        public event Infragistics.Web.UI.ListControls.ImageItemEventHandler ItemRemoved
        {
            add
            {
                this.Events.AddHandler(ItemRemovedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(ItemRemovedID, value);
            }
        }

        /// <summary>
        /// Raises ItemRemoved only when a handler is present.
        /// </summary>
        protected internal virtual void OnItemRemoved(ImageItemEventArgs e)
        {
            // check to see if the event needs to be fired
            ImageItemEventHandler eh = this.Events[ItemRemovedID] as ImageItemEventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion ItemAdded

        #region ItemInserted
        private const string ItemInsertedID = "ItemInserted";
        [LocalizedDescription("LD_E_ItemInserted")]
        public event Infragistics.Web.UI.ListControls.ImageItemEventHandler ItemInserted
        {
            add
            {
                this.Events.AddHandler(ItemInsertedID, value);
            }
            remove
            {
                this.Events.RemoveHandler(ItemInsertedID, value);
            }
        }

        /// <summary>
        /// Raises ItemInserted only when a handler is present.
        /// </summary>
        protected internal virtual void OnItemInserted(ImageItemEventArgs e)
        {
            // check to see if the event needs to be fired
            ImageItemEventHandler eh = this.Events[ItemInsertedID] as ImageItemEventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion ItemAdded
        #region OnItemBound
        [LocalizedDescription("LD_E_ItemBound")]
        public event ImageItemEventHandler ItemBound
        {
            add
            {
                // Handlers are stored under the base ITEMBOUND key, which is the key OnItemBound
                // reads.
                this.Events.AddHandler(ITEMBOUND, value);
            }
            remove
            {
                this.Events.RemoveHandler(ITEMBOUND, value);
            }
        }

        /// <summary>
        /// The `as` cast means handlers receive null if the base passes arguments that are not
        /// ImageItemEventArgs.
        /// </summary>
        protected internal override void OnItemBound(EventArgs e)
        {
            // check to see if the event needs to be fired
            ImageItemEventHandler eh = this.Events[ITEMBOUND] as ImageItemEventHandler;
            if (eh != null)
                eh(this, e as ImageItemEventArgs);
        }
        #endregion OnItemBound
        #endregion Internal

        #region Private

        #region CallbackCreated
        protected override void CallbackCreated(CallbackObject callbackObject)
        {
            // The callback's "type" entry selects one branch; an unknown type changes nothing and
            // stores no new items.
            string type = (string)callbackObject.Context["type"];
            List<ImageItem> items = new List<ImageItem>();
            // JavaScriptSerializer.DeserializeObject turns a JSON object into a Dictionary<string,
            // object> and a JSON array into object[], so each branch casts to the shape it
            // expects.
            if (type == "add")
            {
                ImageItem item = new ImageItem();                
                string itemProps = (string)callbackObject.Context["props"];
                Dictionary<string, object> dictItemProps = new JavaScriptSerializer().DeserializeObject(itemProps) as Dictionary<string, object>;                

                // A missing, non-object or empty property set adds nothing and queues no event.
                if ((dictItemProps != null) && (dictItemProps.Count > 0))
                {                    
                    item.LoadCallbackProps(dictItemProps);
                    this.Items.Add(item);
                    items.Add(item);

                    ImageItemEventArgs e = new ImageItemEventArgs(item);
                    // The "added" pair is queued on the RunBot and is not raised as an event here.
                    RunBot.EventList.Add(new Pair("added", e));
                }
            }
            else if (type == "addRange")
            {                                
                string itemProps = (string)callbackObject.Context["props"];
                // addRange expects a JSON array of item objects; entries that are not objects, or
                // are empty, are skipped without stopping the rest.
                object[] items2 = new JavaScriptSerializer().DeserializeObject(itemProps) as object[];

                if (items2 != null)
                {
                    for (int i=0; i<items2.Length; i++)
                    {
                        Dictionary<string, object> itemProps2 = items2[i] as Dictionary<string, object>;
                        ImageItem item = new ImageItem();                        

                        if ((itemProps2 != null) && (itemProps2.Count > 0))
                        {                            
                            item.LoadCallbackProps(itemProps2);
                            this.Items.Add(item);
                            items.Add(item);

                            ImageItemEventArgs e = new ImageItemEventArgs(item);
                            RunBot.EventList.Add(new Pair("added", e));
                        }
                    }
                }
            }
            else if (type == "remove")
            {
                // The index arrives as a boxed int, and an out-of-range value is ignored.
                int index = (int)callbackObject.Context["index"];                
                if (index >= 0 && index < this.Items.Count)
                {
                    // The item is read before RemoveAt so the event arguments still refer to the
                    // removed item.
                    ImageItem item = this.Items[index];
                    this.Items.RemoveAt(index);                                

                    ImageItemEventArgs e = new ImageItemEventArgs(item);
                    RunBot.EventList.Add(new Pair("removed", e));
                }
            }
            else if (type == "removeRange")
            {
                // Here "props" holds a JSON array of indexes, not item properties.
                string itemIndexes = (string)callbackObject.Context["props"];
                object[] indexes = new JavaScriptSerializer().DeserializeObject(itemIndexes) as object[];

                if (indexes != null)
                {
                    // Indexes are resolved against the collection before anything is removed, so
                    // each one refers to an original position. Duplicates are removed once. For
                    // example, [2, 0, 2] on 4 items removes the items first at positions 2 and 0
                    // and queues two "removed" pairs.
                    List<ImageItem> itemsToRemove = new List<ImageItem>();
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        int itemIndex = (int)indexes[i];
                        if (itemIndex < 0 || itemIndex >= this.Items.Count)
                            continue;
                        ImageItem item = this.Items[itemIndex];
                        if (itemsToRemove.Contains(item))
                            continue;
                        itemsToRemove.Add(item);

                        ImageItemEventArgs e = new ImageItemEventArgs(item);
                        RunBot.EventList.Add(new Pair("removed", e));
                    }

                    // Items are removed by reference after collection, so earlier removals cannot
                    // shift the positions of later ones.
                    foreach (ImageItem item in itemsToRemove)
                    {
                        this.Items.Remove(item);
                    }
                }
            }
            else if (type == "insert")
            {
                ImageItem item = new ImageItem();
                int insertAtIndex  = (int)callbackObject.Context["index"];
                string itemProps = (string)callbackObject.Context["props"];
                Dictionary<string, object> dictItemProps = new JavaScriptSerializer().DeserializeObject(itemProps) as Dictionary<string, object>;
                // The index may equal Count, which appends: with 3 items, index 3 puts the new
                // item last. The item is not inserted unless the properties are present and
                // non-empty.
                if ((dictItemProps != null) && (dictItemProps.Count > 0) && insertAtIndex >= 0 && insertAtIndex <= this.Items.Count)
                {
                    item.LoadCallbackProps(dictItemProps);
                    this.Items.Insert(insertAtIndex, item);
                    items.Add(item);

                    ImageItemEventArgs e = new ImageItemEventArgs(item);
                    RunBot.EventList.Add(new Pair("inserted", e));
                }
            }
            else if (type == "orientation")
            {
                int nOrientation = (int)callbackObject.Context["value"];
                // The number is cast without a range check and goes through the setter, so the
                // button images are reset too.
                this.Orientation = (Orientation)nOrientation;
            }

            // Only add, addRange and insert fill this list, so "newItems" is stored only when at
            // least one item was created.
            if (items.Count > 0)
            {
                callbackObject.Context.Add("newItems", items);
            }
        }
        #endregion CallbackCreated

        #region CallbackRender
        /// <summary>
        /// Return entries are appended in a fixed order: client state script, rendered contents
        /// and, only when items were created, their addresses.
        /// </summary>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            string type = (string)callbackObject.Context["type"];
            List<ImageItem> newItems =null;
            if (callbackObject.Context.ContainsKey("newItems"))
            {
                newItems = callbackObject.Context["newItems"] as List<ImageItem>;
            }

            StringBuilder script = new StringBuilder();
            ((IClientState)this.RunBot).WriteClientState(script);
            callbackObject.ReturnList.Add(script.ToString());

            System.IO.StringWriter contents = new System.IO.StringWriter();
            HtmlTextWriter tw = new HtmlTextWriter(contents);
            // Only the inner contents are rendered into a string writer, not the outer tag.
            RenderContents(tw);
            callbackObject.ReturnList.Add(contents.ToString());

            if (newItems != null)
            {
                string[] itemAddresses = new string[newItems.Count];
                // Addresses are read after the items are in the collection, so they reflect each
                // item's position there.
                for (int i = 0; i < newItems.Count; i++)
                    itemAddresses[i] = newItems[i].FullAddress;
                callbackObject.ReturnList.Add(itemAddresses);
            }
        }
        #endregion Render
        #endregion Private

        #endregion Methods

        #region Members
        /// <summary>
        /// Backing fields for the lazily created header, footer, buttons and scroll animations;
        /// each stays null until its property is first read.
        /// </summary>
        private CaptionArea _header;
        private CaptionArea _footer;
        DisabledImageButton _nextButton;
        DisabledImageButton _prevButton;
        private ScrollAnimations _scrollAnimations;
        #endregion Members

    }
}
