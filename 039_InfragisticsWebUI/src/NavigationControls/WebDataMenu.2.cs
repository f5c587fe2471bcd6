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
	[Designer("Infragistics.Web.UI.Design.DataMenuDesigner,Midenix.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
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
		Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor,Midenix.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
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
