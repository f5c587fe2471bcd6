namespace Infragistics.Web.UI.ListControls
{

	#region using

	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.ComponentModel;
	using Infragistics.Web.Resources.ListControls;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.Data;
	using DataBinding = Infragistics.Web.UI.Framework.Data.DataBinding;
	using Infragistics.Web.UI.Framework.Rendering;

    #endregion // using

    #region PagerSettings

    /// <summary>
	/// A stub class to represent the Pager settings.
	/// </summary>
	[PersistenceMode( PersistenceMode.InnerProperty )]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class PagerSettings : ObjectBase
    {
        #region Constructors

        /// <summary>
		/// A constructor with an owner
		/// </summary>
		/// <param name="owner">The control that owns these pager settings</param>
		public PagerSettings( WebDropDown owner )
        {
			this._webDropDown = owner;
        }

		/// <summary>
		/// A constructor without an owner
		/// </summary>
		public PagerSettings( )
        {
        }

        #endregion // Constructors

        #region Private Members
		/// <summary>
		/// The owner of these pager settings
		/// </summary>
		private WebDropDown _webDropDown;
        /// <summary>
        /// The pager mode is stored under a numeric key, while the other pager settings use string
        /// keys.
        /// </summary>
        private const int PAGER_MODE                = 36;
        private const string NEXT_PAGE_TEXT         = "P8";
        private const string PREVIOUS_PAGE_TEXT     = "P9";
        private const string FIRST_PAGE_TEXT        = "P10";
        private const string LAST_PAGE_TEXT         = "P11";
        private const string QUICK_PAGES            = "P12";
        #endregion // Private Members


        #region Properties
        
        #region PagerMode
        /// <summary>
        /// Determines what kind of pager should we have.
		/// </summary>
		[LocalizedDescription("LD_DD_P_PagerMode")]  
		[DefaultValue( typeof( PagerMode ), "Numeric" ) ]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
        public PagerMode PagerMode 
        { 
			get
			{
				// Pager values live in the owner's run bot, not in this object. Every property
				// here therefore needs the owner set through the owner constructor; without it,
				// the parameterless constructor leaves _webDropDown null.
				return ( PagerMode )( _webDropDown.RunBot.GetValue( PAGER_MODE, (int)PagerMode.Numeric ) );
            }
			set
			{
				this._webDropDown.RunBot.SetValue( PAGER_MODE, value );
            }
        }

        #endregion PagerMode

        #region QuickPages

        /// <summary>
		/// Indicates how many quick pages should be displayed in pager panel.
		/// </summary>
		[DefaultValue( 0 )]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_DD_P_QuickPages" )]
		public int QuickPages
		{
			get
			{
			    return _webDropDown.RunBot.GetValue( QUICK_PAGES, 0 );
			}
			set
			{
				this._webDropDown.RunBot.SetValue( QUICK_PAGES, value );
			}
		}

		#endregion QuickPages

        #region NextPageText


        /// <summary>
        /// Indicates the text for next page.
        /// </summary>
		[LocalizedDescription("LD_DD_P_NextPageText")]  
        [DefaultValue("&gt;")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
        public string NextPageText 
        {
			get
			{
				return _webDropDown.RunBot.GetValue( NEXT_PAGE_TEXT, "&gt;" );
			}
			set
			{
				this._webDropDown.RunBot.SetValue( NEXT_PAGE_TEXT, value );
			}
        }

        #endregion NextPageText

        #region PreviousPageText


        /// <summary>
        /// Indicates the text for previous page.
        /// </summary>
		[DefaultValue("&lt;")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		[LocalizedDescription("LD_DD_P_PreviousPageText")]  
        public string PreviousPageText 
        {
			get
			{
				return _webDropDown.RunBot.GetValue( PREVIOUS_PAGE_TEXT, "&lt;" );
			}
			set
			{
				this._webDropDown.RunBot.SetValue( PREVIOUS_PAGE_TEXT, value );
			}
        }

        #endregion PreviousPageText

        #region FirstPageText


        /// <summary>
        /// Indicates the text for first page.
        /// </summary>
		[DefaultValue("&lt;&lt;")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		[LocalizedDescription("LD_DD_P_FirstPageText")]  
        public string FirstPageText 
        {
			get
			{
				return _webDropDown.RunBot.GetValue( FIRST_PAGE_TEXT, "&lt;&lt;" );
			}
			set
			{
				this._webDropDown.RunBot.SetValue( FIRST_PAGE_TEXT, value );
			}
        }

        #endregion FirstPageText

        #region LastPageText


        /// <summary>
        /// Indicates the text for last page.
        /// </summary>
		[DefaultValue("&gt;&gt;")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		[LocalizedDescription("LD_DD_P_LastPageText")]  
        public string LastPageText 
        {
			get
			{
				return _webDropDown.RunBot.GetValue( LAST_PAGE_TEXT, "&gt;&gt;" );
			}
			set
			{
				this._webDropDown.RunBot.SetValue( LAST_PAGE_TEXT, value );
			}
        }

        #endregion LastPageText
        #endregion // Properties

        #region IsEmpty
        /// <summary>
        /// Returns true if none of the values that can be set are set
        /// </summary>
        public override bool IsEmpty
        {
			get
			{
				// The object counts as empty only while every value still equals its declared
				// default. These literals must match the DefaultValue attributes and the getter
				// fallbacks, or the object will report data it does not hold.
				return QuickPages == 0 &&
					PagerMode == PagerMode.Numeric && 
					LastPageText == "&gt;&gt;" &&
					FirstPageText == "&lt;&lt;" &&
					PreviousPageText == "&lt;" &&
					NextPageText == "&gt;";
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// Returns a string that represents the current object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
			// Empty settings display as an empty string. Otherwise a localized "has data" text is
			// shown, with a fixed English text when the resource is missing or empty.
			if (this.IsEmpty)
				return string.Empty;

            string hasData = SR.GetString("LD_HasData"); 

            if ( !string.IsNullOrEmpty( hasData ) ) return hasData;
            
            return "(Has Data)";
        }
        #endregion // ToString
    }
    #endregion // PagerSettings

    #region abstract class ListControl : FlatDataBoundControl
	/// <summary>
	/// A base class for both web list controls
	/// </summary>
	public abstract class ListControl : FlatDataBoundControl
    {
        #region Constants
        /// <summary>
        /// The key of the ItemBound event handler.
        /// </summary>
        protected const string ITEMBOUND = "Item";
        #endregion // Constants

        #region Private Members
        // In design-time in VS 2010 we need to not auto-refresh the grid and lose items added via contorl smart tasks/window.
        // This would happen because the control has a data source and it will attempt to databind throughout the page life cycle.
        private object _currentDataSource;
        private DataBindingManager _dataBindingManager;
        private ListItemCollection _items;
        private DataBinding _itemBinding;
        private ItemTemplateCollection _templates;
        private ITemplate _itemTemplate;
        #endregion // Private Members

        #region OnInit

        /// <summary>
        /// An event handler for the control's OnInit event.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        } //OnInit

        #endregion //OnInit

        #region Properties

        #region Items

        /// <summary>
        /// Gets the collection of all list items
        /// </summary>
        [Browsable(false)]
        protected internal ListItemCollection Items
        {
            get
            {
                if ( null == this._items )
                {
                    // The collection is created on first access and is linked back to this control
                    // before it is returned, so callers always get a collection that has its owner
                    // set.
                    this._items = (ListItemCollection)this.CreateItemsCollection(null);
                    this._items.ControlMain = this;
                }
                return this._items;
            }
        }
        #endregion  //Items

        #endregion // Properties

        #region OnItemBound

        /// <summary>
        /// The ItemBound event handler.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemBound(EventArgs e)
        {
            // Handlers are stored in the control's Events list under the ITEMBOUND key. Nothing is
            // raised when no handler is attached.
            EventHandler itemBoundHandler = this.Events[ITEMBOUND] as EventHandler;

			if (itemBoundHandler != null)
			{
				itemBoundHandler(this, e);
			}
        } // OnItemBound

        #endregion // OnItemBound

        #region Databinding Related

        #region DataBindingManager

        /// <summary>
        /// The DataBinding manager for the control.
        /// </summary>
        protected internal DataBindingManager DataBindingManager
        {
            get
            {
                if ( null == this._dataBindingManager )
                {
                    // The manager is created on first use and is bound to this control.
                    this._dataBindingManager = this.CreateDataBindingManager( this );
                }
                return this._dataBindingManager;
            }
        } // DataBindingManager

        #endregion // DataBindingManager

        #region ItemBinding

        /// <summary>
        /// The data binding of the items
        /// </summary>
        protected internal DataBinding ItemBinding
        {
            get
            {
                if ( null == this._itemBinding )
                {
                    // The base CreateDataBinding returns null, so ItemBinding stays null unless a
                    // subclass overrides it. In that case it is retried on every access.
                    this._itemBinding = this.CreateDataBinding();
                }
                return this._itemBinding;
            }
        } // ItemBinding

        #endregion // ItemBinding

        #region CreateDataBinding
        
        /// <summary>
        /// Creates the items data binding.
        /// </summary>
        /// <returns></returns>
        protected virtual DataBinding CreateDataBinding()
        {
            // Subclasses override this method to supply the binding for their items.
            return null;
        } // CreateDataBinding

        #endregion // CreateDataBinding

        #region ClearDataItems
        
        /// <summary>
        /// Clears all data items.
        /// </summary>
        protected override void ClearDataItems()
        {
            // Clearing data items empties the whole Items collection. Any items added by hand are
            // removed along with the bound ones.
            this.Items.Clear();
        }
        #endregion // ClearDataItems

        #region DataBind

        /// <summary>
        /// Overrides. Performs data binding
        /// </summary>
        public override void DataBind()
        {
            // Setting both DataSource and DataSourceID is an error. Setting neither makes DataBind
            // return without binding, without touching the items or RequiresDataBinding, and
            // without raising DataBound.
            if ( this.DataSource != null && this.DataSourceID.Length > 0 )
            {
                throw new InvalidOperationException( SR.GetString( "DataBot_MultipleDataSources", this.ID ) );
            }
            if ( this.DataSource == null && this.DataSourceID.Length == 0 )
            {
                return;
            }

            // In design-time in VS 2010 we need to not auto-refresh the grid and lose items added via contorl smart tasks/window.
            // This would happen because the control has a data source and it will attempt to databind throughout the page life cycle.
            this._currentDataSource = this.GetDataSourceObject();
            // The data source object is kept in a field before binding, so the control keeps a
            // reference to the exact object it bound to.
            this.DataBindingManager.DataBind(this._currentDataSource);

            // Binding is marked as done only after the manager has finished. If DataBind throws,
            // RequiresDataBinding stays set and DataBound is not raised.
            this.RequiresDataBinding = false;
            this.MarkAsDataBound();

            this.OnDataBound( EventArgs.Empty );
        }

        #endregion // DataBind

        #endregion // Databinding Related

        #region Templates

        #region Templates

        /// <summary>
		/// Gets the collection of ItemTemplates if any.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable( false )]
		[LocalizedDescription("LD_P_Templates")]
		public ItemTemplateCollection Templates
		{
			get
			{
				if ( null == this._templates )
				{
					// The collection is created lazily and is owned by this control.
					this._templates = new ItemTemplateCollection( this );
				}
				return this._templates;
			}
		}

        #endregion // Templates

        #region FindTemplateById

        /// <summary>
		/// Returns the first ItemTemplate instance that matches the template guid provided. 
		/// Returns null if no such ItemTemplate exists.
		/// </summary>
		/// <param name="templateId"></param>
		/// <returns></returns>
		public ItemTemplate FindTemplateById( string templateId )
		{
			// A linear search; the first template whose TemplateID matches wins. If no template
			// matches, the method returns null.
			foreach ( ItemTemplate itemTemplate in this.Templates )
			{
				if ( itemTemplate.TemplateID == templateId ) 
					return itemTemplate;
			}
			
			return null;
		}

        #endregion // FindTemplateById
        
		#region EnsureTemplates
        /// <summary>
		/// Ensures all templates are instantiated if there is a template set.
		/// </summary>
		public override void EnsureTemplates()
		{
            this.InstantiateTemplates(this.Items);
		} // EnsureTemplates
        
        #endregion // EnsureTemplates
        
        #region InstantiateTemplates

        /// <summary>
        /// Instantiates the templates present within the collection
        /// </summary>
        /// <param name="items">The collection</param>
        protected internal void InstantiateTemplates( ObjectCollection items )
        {
            foreach ( ListItem item in items )
            {
                this.InstantiateTemplate( item );
            }
        } // InstantiateTemplates

        #endregion // InstantiateTemplates
        
		#region ClearTemplates
        /// <summary>
		/// Ensures the template instances within the Items collection are cleared.
		/// </summary>
		public override void ClearTemplates()
		{
			this.ClearTemplates( this.Items ); 
		}
        
        #endregion // ClearTemplates
        
        #region ClearTemplates
        /// <summary>
        /// Clears the templates within the collection
        /// </summary>
        /// <param name="items"></param>
        protected internal void ClearTemplates( ObjectCollection items )
        {
            foreach ( ListItem item in items )
            {
                item.ClearTemplate();
            }
        }
        #endregion // ClearTemplates
        
        #region ItemTemplate
        /// <summary>
		/// Gets the template that is used to generate the items.
		/// </summary>
		[
		TemplateContainer( typeof( TemplateContainer ) ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
		Bindable( false )
		]
        public virtual ITemplate ItemTemplate 
        {
            get
            {
                return this._itemTemplate;
            }
			set
			{
				this._itemTemplate = value;
			}
        }

        #endregion // ItemTemplate

        #region InstantiateTemplate

        /// <summary>
		/// Instantiates the template and assigns
		/// the resulting item to the Template property of ListItem.
		/// </summary>
		/// <param name="item"></param>
		protected internal virtual void InstantiateTemplate( ListItem item )
		{
            ITemplate itemTemplate = null; 

			// An item that already holds an instance is skipped, so calling EnsureTemplates many
			// times does not instantiate a template twice.
			if ( item.HasTemplate )
                return;

            // A template is chosen in this order: the item's own template, then a template from
            // Templates matched by TemplateId, then the control-wide ItemTemplate. When none
            // applies, null is passed on to the run bot.
            if ( item.Template != null )
            {
                itemTemplate = item.Template;
            }
            else if ( item.TemplateId != string.Empty )
            {
                ItemTemplate t = this.FindTemplateById( item.TemplateId );

                // A TemplateId that names no entry in Templates is an error. It is not treated as
                // "no template".
                if ( t == null )
                    throw new Exception( "Template not found: " + item.TemplateId );

               itemTemplate = t.Template;
            }
            else if ( this.ItemTemplate != null )
            {
                itemTemplate = this.ItemTemplate;
            }

            this.RunBot.InstantiateTemplate(item, itemTemplate);

            // Only the new template container is data-bound, so binding expressions inside the
            // template are resolved for this item alone.
            if (item.TemplateContainer != null)
                item.TemplateContainer.DataBind();
		}
        
        #endregion // InstantiateTemplate

        #endregion // Templates
        
        #region View State Related

        #region SaveViewState

        /// <summary>
		/// Called during the SaveViewState phase of the page life cycle.
		/// </summary>
		/// <returns>Object that contains the control's viewstate.</returns>
		protected override object SaveViewState()
		{
            ArrayList list = new ArrayList();

            // The order matters: LoadViewState reads slot 0 as the base state and slot 1 as the
            // item state, so both methods must add and read the slots in the same order.
            list.Add(base.SaveViewState());
            // The items keep their own view state, which is saved apart from the control's state.
            list.Add(((IStateManager)this.Items).SaveViewState());

			return list;
		}
        
        #endregion // SaveViewState
        
        #region LoadViewState

		/// <summary>
		/// Method for loading control viewstate.
		/// </summary>
		/// <param name="savedState">Object containing previously lost viewstate</param>
		protected override void LoadViewState(object savedState)
		{
			// Saved state is used only when it has the two-slot shape written by SaveViewState;
			// any other shape skips both the base and the item state, but the run bot is still
			// told that view state loading has finished.
			if ( savedState is ArrayList && ((ArrayList)savedState).Count == 2)
			{
                ArrayList list = savedState as ArrayList;

                base.LoadViewState(list[0]);
                
				((IStateManager)this.Items).LoadViewState( list[1] );
			}

			this.RunBot.HandleLoadViewState();
		}

        #endregion // LoadViewState

        #region TrackViewState

        /// <summary>
		/// Overriden. Called automatically at the beginning of the TrackViewState phase. Calls the TrackViewState of the contained collections.
		/// </summary>
		protected override void TrackViewState()
		{
			// Tracking starts on the control first and then on Items, so changes made to items
			// after this point are saved in their view state.
			base.TrackViewState();
			((IStateManager)this.Items).TrackViewState();
		}

        #endregion // TrackViewState

        #endregion // View State Related
        
		#region ResolveItem
        /// <summary>
		/// Returns the ListItem in the Items collection at the given fullAddress
		/// </summary>
		/// <param name="fullAddress"></param>
		/// <returns></returns>
		protected internal ListItem ResolveItem( string fullAddress )
		{
			// Only an address with a single part is resolved. It is read as an index into Items,
			// so "3" returns the fourth item, while a dotted address such as "3.1" returns null. A
			// part that is not a whole number makes Int32.Parse throw, and an index outside Items
			// fails in the indexer.
			string[] args = fullAddress.Split( new char[] { '.' } );
			if ( 1 == args.Length )
			{
				return this.Items[ Int32.Parse( args[0] ) ];
			}
			return null;
		}

        #endregion // ResolveItem
    }
    #endregion // ListControl
}
