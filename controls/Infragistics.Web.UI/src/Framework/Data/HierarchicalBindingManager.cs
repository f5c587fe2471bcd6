/*
 * Specialises data binding for hierarchical navigation controls. Hierarchical, DataSet and plain
 * enumerable sources go to their matching bots, and any other type falls back to the base choice.
 * When no bindings are configured, a NavItemBinding is added before the bot runs. For
 * INavigateUIData sources that binding maps Title, Description and Url to text, tooltip and
 * navigate URL.
 */
namespace Infragistics.Web.UI.Framework.Data
{
	using System.Collections;
	using System.ComponentModel.Design;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;

	using Infragistics.Web.UI;
	using Infragistics.Web.UI.NavigationControls;
	using Infragistics.Web.UI.NavigationControls.Design;
	using System.ComponentModel;

	#region HierarchicalBindingManager
	public abstract class HierarchicalBindingManager : DataBindingManager
	{
		#region Constructors and Destructor
		public HierarchicalBindingManager( WebControl control ) :
			base( control )
		{
			
		}
		#endregion // Constructors and Destructor

		#region Methods

		#region Protected
		protected virtual NavItemBinding CreateNavItemBinding( )
		{
			return new NavItemBinding( );
		}

		/// <summary>
		/// Unlike the base, IEnumerable sources get EnumHierarchicalDataBot and DataSet sources are
		/// handled here; DataSourceObject and IListSource fall through to the base mapping.
		/// </summary>
		protected override DataBot CreateDataBindingBot(System.Web.UI.WebControls.WebControl control, object dataSource, DataSourceType type)
		{
			DataSourceType sourceType = type;

			switch( sourceType )
			{
				case DataSourceType.IHierarchicalEnumerable:
				case DataSourceType.IHierarchicalDataSource:
				case DataSourceType.INavigateUIData:
					return new HierarchicalDataBot( control, dataSource, this );
				case DataSourceType.DataSet:
					return new DataSetDataBot( control, dataSource, this );
				case DataSourceType.IEnumerable:
					return new EnumHierarchicalDataBot( control, dataSource, (DataBindingManager)this );
			}

			return base.CreateDataBindingBot( control, dataSource, type );

		}
		#endregion // Protected

		#region Protected2

		/// <summary>
		/// Runs from DataBind after DataSourceType is set. A binding is added only when the
		/// collection is empty, so configured bindings are left untouched.
		/// </summary>
		protected override void PopulateDataBindings()
		{
			if(DataSourceType == DataSourceType.INavigateUIData && DataBindings.Count == 0)
			{
				NavItemBinding jit = CreateNavItemBinding( );
				jit.TextField = "Title";
				jit.ToolTipField = "Description";
				jit.NavigateUrlFields = "Url";
				this.DataBindings.Add( jit );					
				return;
			}

			if( DataBindings.Count == 0 )
				DataBindings.Add( this.CreateNavItemBinding( ) );
		}
		
		#endregion // Protected

		#region Public

		/// <summary>
		/// Prefers a configured binding with Depth -1 and an empty DataMember. Otherwise it returns
		/// a new NavItemBinding that is not added to DataBindings. That binding maps
		/// Title/Description/Url for INavigateUIData sources and the field "#Name" for any other
		/// type.
		/// </summary>
		public override DataBinding GetDefaultBinding()
		{
			foreach( DataBinding jit in this.DataBindings )
			{
				if( jit.Depth == -1 && jit.DataMember.Length == 0 )
				{
					return jit;
				}
			}

			NavItemBinding navitem = CreateNavItemBinding();
			switch(this.DataSourceType)
			{
				case DataSourceType.INavigateUIData:
					{
						
						navitem.TextField = "Title";   
						navitem.ToolTipField = "Description";
						navitem.NavigateUrlFields = "Url";  
						break;
					}				
				default :
					navitem.TextField = "#Name";   
					break;
			}				
			return navitem;
		}
		#endregion // Public

		#endregion // Methods
	}
	#endregion // HierarchicalBindingManager
}
