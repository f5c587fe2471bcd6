/*
 * Drives data binding for a web control. DataBind records the source and its analysed
 * DataSourceType, then picks a DataBot for that type. It then clears the control's existing data
 * items, lets subclasses fill their bindings and finally runs the bot. Subclasses supply the
 * collection and item factories (CreateCollection, CreateWebObject, CreateRootObject). They may
 * also override the bot choice, the default bindings and the per-item OnItemBound hook. DataBind
 * and CreateDataSourceSelectArguments cast the constructor's control to IDataBoundControl, so that
 * control is expected to implement it.
 */
namespace Infragistics.Web.UI.Framework.Data
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using Infragistics.Web.UI.Framework.Design;

	[PersistenceMode( PersistenceMode.InnerProperty )]
	public abstract class DataBindingManager : ObjectBase
	{
		#region Constructors and Destructor

		public DataBindingManager( WebControl control )
		{
			this._control = control;

		}
		#endregion // Constructors and Destructor
		/// <summary>
		/// Returns the binding to use when no more specific one applies; the hierarchical subclass
		/// searches DataBindings before building a new one.
		/// </summary>
		public abstract DataBinding GetDefaultBinding();

		#region Methods

		#region Public
		/// <summary>
		/// A null source is ignored, and any earlier source, type and items stay in place. For a
		/// source type no bot handles, CreateDataBindingBot returns null and an
		/// InvalidOperationException is thrown before the control's items are cleared.
		/// </summary>
		public virtual void DataBind( Object dataSource )
		{
			if ( dataSource == null )
                return;

            this._dataSource = dataSource;
			// The type is stored before PopulateDataBindings runs, because overrides of it read
			// DataSourceType to choose their default bindings.
			this._dataSourceType = DataBot.AnalyzeDataSource(this._dataSource);
            
            DataBot dataBot = this.CreateDataBindingBot( this._control, dataSource, this._dataSourceType);
			
            if ( dataBot == null )
				throw new InvalidOperationException( SR.GetString( "DataBot_UnknownDataSourceType", this._control.ID ) );

			IDataBoundControl dataBoundControl = this._control as IDataBoundControl;
			
			// Items are cleared and bindings populated before dataBot.DataBind, so the bot starts
			// from an empty item list with the bindings already in place.
			dataBoundControl.ClearDataItems( );
			PopulateDataBindings();
			
			dataBot.DataBind( );
		}
		#endregion // Public

		#region Internal
		protected internal IHierarchicalDataObject RootWebObject
		{
			get
			{
				return this._rootWebObject;
			}
			set
			{
				this._rootWebObject = value;
			}
		}
		#endregion // Internal

		#region Protected
		protected internal abstract IList CreateCollection( IDataObject parent );
		
		
		protected internal abstract IDataObject CreateWebObject(IList collection);

		#endregion // Protected

		#region Internal 

		/// <summary>
		/// Treats the absence of a current HTTP context as design time.
		/// </summary>
		protected internal bool DesignMode
		{
			get
			{
				return System.Web.HttpContext.Current == null;
			}
		}
	
               /// <summary>
              /// Specifies the max data binding depth for the control.          
              /// </summary>
              [DefaultValue(-1) ]

              public virtual int MaxDataBindDepth
              {
                     get
                     {
                           return this._maxDataBindDepth;
                     }
                     set
                     {
                           this._maxDataBindDepth = value;
                     }
              }

               #endregion // Internal

		#endregion // Methods

		#region Protected

		/// <summary>
		/// Maps DataSourceObject to DSDataBot, IListSource to FlatDataBot and IEnumerable to
		/// EnumDataBot. The three hierarchical kinds map to HierarchicalDataBot. Any other type
		/// yields null, which DataBind turns into an exception.
		/// </summary>
		protected virtual DataBot CreateDataBindingBot( WebControl control, object dataSource, DataSourceType type )
		{
            if ( type == DataSourceType.DataSourceObject)
                return new DSDataBot(control, dataSource, this);
            if (type == DataSourceType.IListSource)
               return new FlatDataBot(control, dataSource, this);
			if ( type == DataSourceType.IEnumerable)			
				return new EnumDataBot(control, dataSource as IEnumerable, this);
			if( type == DataSourceType.IHierarchicalEnumerable || 
				type == DataSourceType.IHierarchicalDataSource ||
				type == DataSourceType.INavigateUIData )
				return new HierarchicalDataBot( control, dataSource, this );
			
			return null;
		}

		#endregion // Protected

		#region Virtual

		protected virtual void PopulateDataBindings()
		{
		}
		#endregion // Virtual

		#region Properties

		/// <summary>
		/// The base returns null, so subclasses whose PopulateDataBindings or GetDefaultBinding use
		/// this collection must override it.
		/// </summary>
		public virtual DataBindingCollection DataBindings
		{
			get
			{
				return null;
			}
		}

		protected WebControl Control
		{
			get
			{
                return this._control;
			}
		}

		protected Object DataSource
		{
			get
			{
                return this._dataSource;
			}
		}

		protected DataSourceType DataSourceType
		{
			get
			{
                return this._dataSourceType;
			}
		}

		#endregion // Properties

		#region Private
		WebControl _control;
		Object _dataSource;
		DataSourceType _dataSourceType;
		IHierarchicalDataObject _rootWebObject;
		bool _enableAjax;
		#endregion // Private

		#region Internal
		/// <summary>
		/// Delegates to the control, which must implement IDataBoundControl.
		/// </summary>
		protected internal System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			IDataBoundControl dataControl = this._control as IDataBoundControl;
			return dataControl.CreateDataSourceSelectArguments();

		}

		protected internal virtual IDataObject CreateRootObject()
		{
			return null;

		}
      #endregion // Internal

		#region virtual OnItemBound
		/// <summary>
		/// Override point for per-item work; the base does nothing.
		/// </summary>
		protected internal virtual void OnItemBound( IDataObject dataObject )
		{

		}
		#endregion // virtual OnItemBound

		#region EnableAjax

		protected internal bool EnableAjax
		{
			get 
			{ 
				return this._enableAjax;
			}
			set
			{ 
				this._enableAjax = value;
			}
		}
		#endregion // EnableAjax

	    /// <summary>
	    /// -1 matches the DefaultValue attribute on MaxDataBindDepth.
	    /// </summary>
	    private int _maxDataBindDepth = -1;
	}
}
