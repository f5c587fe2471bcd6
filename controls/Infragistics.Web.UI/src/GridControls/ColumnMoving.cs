using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.Resources;
using System.Reflection;
using Infragistics.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Editors;
using System.Diagnostics.CodeAnalysis;
using System.Management.Instrumentation;
using System.Web.Script.Serialization;
using Infragistics.Web.Shared;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A behavior that allows the user to move columns around. 
	/// </summary>
	[LocalizedDescription( "BHVRD_ColumnMoving" )]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName( "BHVR_ColumnMoving" )]
	public class ColumnMoving : GridBehavior , IColumnSettings, IColumnMoving, IBehaviorInterface, IInheritableBehavior, IHierarchicalBehavior
	{
		#region Constants and Fields

		/// <summary>
		/// Constant for the move behavior name.
		/// </summary>
		internal  const string BehaviorName = "ColumnMoving";

		/// <summary>
		/// Property name to serialize to client
		/// </summary>
		private const string TOPDRAGINDICATORCSSCLASS = "P0";

		/// <summary>
		/// Property name to serialize to client
		/// </summary>
		private const string MIDDLEDRAGINDICATORCSSCLASS = "P1";

		/// <summary>
		///  Property name to serialize to client
		/// </summary>
		private const string BOTTOMDRAGINDICATORCSSCLASS = "P2";
		
		/// <summary>
		/// Property name to serialize to client
		/// </summary>
		private const string ENABLE_INHERITANCE = "P4";

		/// <summary>
		/// Property index of the drag style
		/// </summary>
		private const int DRAGSTYLE = 1;

		/// <summary>
		/// private var to hold settings collection
		/// </summary>
		private ColumnMoveSettings _ColumnMoveSettings;
		private string _dragMarkupCssClass = null;

		/// <summary>
		/// The order matters. Indices 0, 1 and 2 are passed to ResolveCssClass for the top, middle
		/// and bottom indicators in SaveClientProperties.
		/// </summary>
		private RoleInfo [] _roleInfos = new RoleInfo [] { 
			new RoleInfo( "TopDragIndicator" ), 
			new RoleInfo( "MiddleDragIndicator" ),
			new RoleInfo( "BottomDragIndicator" ),
			new RoleInfo("DragMarkup")
		};

		#endregion //Constants and Fields

        #region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ColumnMoving( )
		{
		}
        #endregion // Constructors
				
        #region Properties

            #region Public

		/// <summary>
		/// Returns true if the <see cref="ColumnSettings"/> 
		/// property should be serialized.  Currently always 
		/// returns true.
		/// </summary>
		/// <returns>True</returns>
		protected bool ShouldSerializeColumnSettings( )
		{
			// always serialize.  If no columns were changed then the CS object
			// will be emtpy and will not get serialized anyway.
			return true;
		}
		

		/// <summary>
		///  Rule objects for column from the column collection.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedDescription( "LD_P_ColumnMoveSettings" )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty( true )]
		[ System.ComponentModel.Editor( "Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor," + AssemblyRef.ASSEMBLYREF_WEBDESIGN, typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public ColumnMoveSettings ColumnSettings
		{
			get
			{
				// The collection is created lazily, so a behavior whose columns were never
				// configured carries no settings.
				if ( this._ColumnMoveSettings == null )
				{
					// create the collection
					this._ColumnMoveSettings = new ColumnMoveSettings( this.Grid );
					// If tracking has already started, the new collection starts tracking too, so
					// changes made now are saved in view state.
					if ( ( (IStateManager)this ).IsTrackingViewState )
						( (IStateManager)this._ColumnMoveSettings ).TrackViewState();
				}

				return this._ColumnMoveSettings;
			}
		}

		/// <summary>
		/// Returns the behavior name that should be registered with the grid.
		/// </summary>
		public override string Name
		{
			get
			{
				return ColumnMoving.BehaviorName;
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to be applied to the the HTMLElement Element that represents the Top Drag Separator Indicator
		/// </summary>
		[NotifyParentProperty( true )]
		[ LocalizedDescription( "LD_P_TopDragIndicatorCssClass" ) ]
		[ DefaultValue( "" ) ]
		public string TopDragIndicatorCssClass
		{
			get
			{
				return GetValue( ColumnMoving.TOPDRAGINDICATORCSSCLASS, "" );
			}
			set
			{
				SetValue( ColumnMoving.TOPDRAGINDICATORCSSCLASS, value );
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to be applied to the the HTMLElement Element that represents the Middle Drag Separator Indicator
		/// </summary>
		[NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ LocalizedDescription( "LD_P_MiddleDragIndicatorCssClass" ) ]
		public string MiddleDragIndicatorCssClass
		{
			get
			{
				return GetValue( ColumnMoving.MIDDLEDRAGINDICATORCSSCLASS, "" );
			}
			set
			{
				SetValue( ColumnMoving.MIDDLEDRAGINDICATORCSSCLASS, value );
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to be applied to the the HTMLElement Element that represents the Bottom Drag Separator Indicator
		/// </summary>
		[ LocalizedDescription("LD_P_BottomDragIndicatorCssClass")]
		[NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		public string BottomDragIndicatorCssClass
		{
			get
			{
				return GetValue( ColumnMoving.BOTTOMDRAGINDICATORCSSCLASS, "" );
			}
			set
			{
				SetValue( ColumnMoving.BOTTOMDRAGINDICATORCSSCLASS, value );
			}
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to be applied to the the HTMLElement Element that represents the DragMarkup
		/// </summary>
		[ LocalizedDescription( "LD_P_DragMarkupCssClass" ) ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( "" ) ]
		public string DragMarkupCssClass
		{
			get
			{
				// Null is turned into an empty string, so the client never receives null.
				if( _dragMarkupCssClass == null ) _dragMarkupCssClass = "";
				return _dragMarkupCssClass;
			}
			set
			{
				_dragMarkupCssClass = value;
			}
		}

		/// <summary>
		/// Gets or sets the drag style to be used when a header is being dragged.
		/// </summary>
		[ LocalizedDescription( "LD_P_HeaderDragStyle" ) ]
		[ DefaultValue( HeaderDragStyle.Slide ) ]
		[NotifyParentProperty( true )]
		public HeaderDragStyle DragStyle
		{
			get
			{ 
				// Slide is returned while no value has been set, matching DefaultValue.
				return (HeaderDragStyle)GetValue(ColumnMoving.DRAGSTYLE, HeaderDragStyle.Slide); 
			}
			set
			{ 
				SetValue(ColumnMoving.DRAGSTYLE, value); 
			}
		}

		#endregion //Public

		#region Protected

		/// <summary>
		/// Register the appropriate script for the behavior.
		/// </summary>
		/// <param name="scriptReferences">List of references.</param>

		protected override void RegisterScripts( List<System.Web.UI.ScriptReference> scriptReferences )
		{
			// Call base class first.
			base.RegisterScripts( scriptReferences );

			// Add Drag Drop 
			scriptReferences.Add( ControlRunBot.ResolveScriptReference( "Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDragDrop.js" ) );

			// Add behavior script.
			scriptReferences.Add( ControlRunBot.ResolveScriptReference( "Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridColumnMoving.js" ) );
			
		}

		/// <summary>
		/// Gets the client side events related to the behaviors.
		/// </summary>
		[ LocalizedDescription( "LD_P_ClientEvents" ) ]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		public new ColumnMovingClientEvents ColumnMovingClientEvents
		{
			get
			{
				// Null if ClientEvents was not created by CreateClientEvents as a
				// ColumnMovingClientEvents.
				return ClientEvents as ColumnMovingClientEvents;
			}
		}

		/// <summary>
		/// Creates the client event object.
		/// </summary>
		/// <returns>ColumnMovingClientEvents</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new ColumnMovingClientEvents( this.Grid, true );
		}

		#endregion //Protected
		#endregion // Properties

        #region Events

            #region Public

		/// <summary>
		/// Event that is invoked when a column is moved.
		/// </summary>
		[ Browsable ( false ) ]
		[ LocalizedDescription( "LD_WDG_ColumnMoving_E_ColumnMoved" ) ]
		public event ColumnMovedEventHandler ColumnMoved
		{
			add
			{
				// Handlers are stored on the grid's event list and not on this behavior, so they
				// follow the grid.
				this.Grid.ColumnMoved += value;
			}
			remove
			{
				this.Grid.ColumnMoved -= value;
			}
		}

		/// <summary>
		/// Gets value indicating if the <see cref="ColumnMoved"/> event has been handled.
		/// </summary>
		/// <value><b>True</b> if event has been handled, otherwise <b>False</b></value>
		[ Browsable ( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool HasColumnMovedHandled
		{
			get
			{
				return this.Grid.GridEvents[WebDataGrid.EventColumnMovedID] != null;
			}
		}

            #endregion // Public

            #region Protected

		/// <summary>
		/// Raises the ColumnMoved event.
		/// </summary>
		/// <param name="e">The event parameters.</param>
		protected internal void OnColumnMoved( ColumnMovingEventArgs e )
		{
			// The handler lookup is skipped when nothing is subscribed.
			if ( this.HasColumnMovedHandled )
			{
				ColumnMovedEventHandler handler = this.Grid.GridEvents[WebDataGrid.EventColumnMovedID] as ColumnMovedEventHandler;

				if ( handler != null )
					handler( this, e );
			}
		}

            #endregion //Protected

		#endregion //Events

		#region Methods

		#region Base Class Overrides
		/// <summary>
		/// Called when an action is performed on the client.
		/// </summary>
		/// <param name="actionType">A string representing the action.</param>
		/// <param name="id">The ID of the object that triggered the action.</param>
		/// <param name="value">The optional value associated with the action.</param>
		/// <param name="tag">The optional tag associated with the action.</param>
		///
		protected override void OnAction( string actionType, object id, object value, object tag )
		{
			base.OnAction( actionType, id, value, tag );

			// Only the HeaderDropped action is handled; all other actions go to the base class
			// alone.
			if ( actionType == "HeaderDropped" )
			{
				JavaScriptSerializer ser = new JavaScriptSerializer();
				// The value is a JSON object that must hold SourceColumn (a column key),
				// TargetIndex and OriginalIndex.
				Dictionary<string, object> dict = ser.DeserializeObject( (string)value ) as Dictionary<string, object>;

				ControlDataField colBeingMoved = this.Grid.Fields.FromKey((string)dict["SourceColumn"]);
				// JavaScriptSerializer returns JSON whole numbers as boxed ints when they fit, so
				// a direct unboxing cast works here.
				int visibleIndex = (int)dict["TargetIndex"];
				int originalIndex = (int)dict["OriginalIndex"];

				// The event args are built before the move, so they carry the index the column had
				// before it moved.
				ColumnMovingEventArgs cmargs = new ColumnMovingEventArgs( colBeingMoved, originalIndex );

				// The client reports the target as the slot before which the header was dropped,
				// counted while the column still sits at its old place. When moving right, taking
				// the column out shifts every later slot down by one, so the target drops by one.
				// For example, original 1 and target 4 give 3; moving left keeps the target as
				// sent.
				if ( visibleIndex > originalIndex )
					visibleIndex--;

				this.Grid.Fields.FromKey(colBeingMoved.Key).VisibleIndex = visibleIndex;

				// The event is raised only after VisibleIndex is applied, so handlers already see
				// the new position.
				this.OnColumnMoved( cmargs );
			}
		}

		/// <summary>
		/// Fired when a callback object tied to us is created.
		/// </summary>
		/// <param name="callbackObject">the callback object that was just created</param>
		protected override void OnCallbackCreated( CallbackObject callbackObject )
		{
			base.OnCallbackCreated( callbackObject );

			// A move changes the layout of every row and header, so the whole grid is re-rendered
			// on the async response rather than only a part of it.
			this.Grid.RequestFullAsyncRender();
		}

		/// <summary>
		/// How many properties do we have?
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Covers indexed property slots 0 and 1. DRAGSTYLE uses index 1, so this count
				// must grow if another indexed property is added.
				return 2;
			}
		}

		/// <summary>
		/// Saves the client values.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// When no explicit class is set, ResolveCssClass uses the role at the given index to
			// supply the class.
			this.WriteClientOnlyProperty( "tdic", this.ResolveCssClass( TopDragIndicatorCssClass, 0 ) );
			this.WriteClientOnlyProperty( "mdic", this.ResolveCssClass( MiddleDragIndicatorCssClass, 1 ) );
			this.WriteClientOnlyProperty( "bdic", this.ResolveCssClass( BottomDragIndicatorCssClass, 2 ) );
			this.WriteClientOnlyProperty( "dmc", this.DragMarkupCssClass );
			this.WriteClientOnlyProperty( "hds", this.DragStyle );

			if( this.Grid is ContainerGrid )
			{
				this.WriteClientOnlyProperty( "agc", this.Grid.AutoGenerateColumns || ( (ContainerGrid)this.Grid ).Band == null || this.Grid.Columns.Count != ( (ContainerGrid)this.Grid ).Band.Columns.Count );
			}

			base.SaveClientProperties();
		}

		/// <summary>
		/// Saves the client collection.
		/// </summary>
		/// <param name="collectionList">The to populate with the saved values.</param>
		[ 
			SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope" )
		]
		protected override void SaveClientCollections( ArrayList collectionList )
		{
			base.SaveClientCollections( collectionList );
			
			collectionList.Add( ColumnSettings );
		}

		/// <summary>
		/// Loads the client collections.
		/// </summary>
		/// <param name="collections">The collections to be loaded.</param>
		override protected void LoadClientCollections( object[] collections )
		{
			// The first collection is a dictionary keyed by column key. Each value is that
			// setting's client property array.
			Dictionary<string, object> columsMoved = collections[0] as Dictionary<string, object>;
			ColumnMoveSetting setting;
			foreach ( KeyValuePair<string, object> kvp in columsMoved )
			{
				// The ColumnSettings getter creates the collection if needed, so the field used
				// below is set by this point.
				setting = this.ColumnSettings[kvp.Key];

				// A column that has no setting yet gets one, so moves on any column are kept.
				if ( setting == null )
				{
					setting = new ColumnMoveSetting();
					setting.ColumnKey = kvp.Key;
					this._ColumnMoveSettings.Add( setting );
				}

				if( setting != null )
					((IClientState)setting).LoadClientProperties( kvp.Value as object[] );
			}
		}

		/// <summary>
		/// Loads the state of the client collections in the transaction list.
		/// </summary>
		/// <param name="collections">The collections to be loaded.</param>
		protected override void LoadClientCollectionsTransactionList( object[] collections )
		{
			base.LoadClientCollectionsTransactionList( collections );

			// No transaction data means there is nothing to apply.
			if ( collections == null || collections.Length == 0 )
				return;

			ColumnMoveSetting setting;

			Dictionary<string, object> collectionItems = collections[0] as Dictionary<string, object>;

			if ( collectionItems != null && collectionItems.Count > 0 )
			{
				foreach ( KeyValuePair<string, object> kvp in collectionItems )
				{
					// Each entry is laid out as [0] column key, [1] property index, [2] new value.
					object[] collection = (object[])kvp.Value;

					setting = this.ColumnSettings[(string)collection[0]];

					// create 
					if ( setting == null )
					{
						setting = new ColumnMoveSetting();
						setting.ColumnKey = (string)collection[0];
						this._ColumnMoveSettings.Add( setting );
					}

					if( setting != null )
						((IClientState)setting).LoadPositionalProperty( (int)collection[1], collection[2] );
				}
			}

			return;
		}

		/// <summary>
		/// Returns the role-specific information used to create a client-role.
		/// </summary>
		/// <param name="index">The index of the <see cref="RoleInfo"/> to retrieve. Must 
		/// be a value between 0 inclusive and 4 exclusive.</param>
		/// <returns>The role-specific information used to create a client-role.</returns>
		protected override RoleInfo GetRoleInfo( int index )
		{
			// Indices outside 0 to GetRoleCount()-1 give null instead of throwing.
			if ( index < 0 || index >= this.GetRoleCount() )
				return null;

			return this._roleInfos[index];
		}

		/// <summary>
		/// Returns the count of the role info instances that are returned for this behavior.
		/// </summary>
		/// <returns>The number of <see cref="RoleInfo"/> instances available.</returns>
		protected override int GetRoleCount()
		{
			return this._roleInfos.Length;
		}

		/// <summary>
		/// Gets the <see cref="ColumnSettingCollection"/> from 
		/// the <i>ColumnMoving</i> instance.
		/// </summary>
		[ SuppressMessage( "Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes" ) ]
		ColumnSettingCollection IColumnSettings.ColumnSettings 
		{ 
			get
			{
				return this.ColumnSettings;
			}
		}

		/// <summary>
		/// Gets the name of the item
		/// </summary>
		[ SuppressMessage( "Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes" ) ]
		string IColumnSettings.ItemName
		{
			get
			{
				return SR.GetString( "ColumnMovingSettingName" );
			}
		}

		/// <summary>
		/// Rule to track the view state.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			// Settings created before tracking began are made to track here along with the
			// behavior.
			if ( ( (IStateManager)this ).IsTrackingViewState && this._ColumnMoveSettings != null )
			{
				( (IStateManager)this._ColumnMoveSettings ).TrackViewState();
			}
		}

		/// <summary>
		/// Saves the view state.
		/// </summary>
		/// <returns></returns>
		[SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope" )]
		[SuppressMessage( "Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Object.MemberwiseClone", Justification = "Object exits in the framework that is targeted and is not sealed.")]
		protected override object SaveViewState()
		{
			// Slot 0 holds the base state and slot 1 holds the settings. LoadViewState reads them
			// in the same order. Slot 1 is null when the collection was never created, which
			// avoids creating it just to save it.
			ArrayList list = new ArrayList
			{
				base.SaveViewState(),
				this._ColumnMoveSettings == null ? null : ( (IStateManager)this.ColumnSettings ).SaveViewState()
			};

			return list;
		}

		/// <summary>
		/// Runs when loading the view stat.
		/// </summary>
		/// <param name="savedState"></param>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" ),
		 SuppressMessage( "Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Object.MemberwiseClone", Justification = "Object exits in the framework that is targeted and is not sealed.")]
		protected override void LoadViewState( object savedState )
		{
			ArrayList list = (ArrayList)savedState;
			base.LoadViewState( list[0] );

			// The settings collection is created only when saved settings exist.
			if ( list[1] != null )
				( (IStateManager)this.ColumnSettings ).LoadViewState( list[1] );	
		}

		#endregion // Base Class Overrides

		#region IInheritableBehavior

		#region Properties and Fields

		/// <summary>
		/// Gets or sets whether this behavior allows its settings to be inherited.
		/// </summary>
		/// <value><b>True</b> if behavior settings will be inherited, otherwise <b>False</b>.</value>
		[ NotifyParentProperty(true) ]
		[DefaultValue( false )]
		[LocalizedDescription( "LD_WHDG_HB_P_EnableInheritance" )]
		public bool EnableInheritance
		{
			get
			{
				return this.GetValue( ENABLE_INHERITANCE, false );
			}
			set
			{
				this.SetValue( ENABLE_INHERITANCE, value );
			}
		}

		#endregion // Properties and Fields

		#region Methods

		#region CopyBandEvents

		/// <summary>
		/// Column-moved handlers are copied from a band's behavior events, or from the grid view of
		/// a hierarchical grid, into this grid.
		/// </summary>
		void IInheritableBehavior.CopyBandEvents( IBand band )
		{
			if ( this.Grid != null )
			{
				if ( band is Band && ((Band)band).BehaviorEvents[ Band.EventColumnMovedID ] != null )
				{
					this.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnMovedID, ((Band)band).BehaviorEvents[ Band.EventColumnMovedID ] );
				}
				else if ( band is WebHierarchicalDataGrid && ((WebHierarchicalDataGrid)band).GridView.GridEvents[ WebDataGrid.EventColumnMovedID ] != null )
				{
					this.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnMovedID, ((WebHierarchicalDataGrid)band).GridView.GridEvents[ WebDataGrid.EventColumnMovedID ] );
				}
			}
		}

		#endregion // CopyBandEvents 

		#region Clone

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		public override object Clone()
		{
			ColumnMoving clone = (ColumnMoving)base.Clone();

			// Each setting is cloned, so the copy and the source never share setting objects.
			if ( this._ColumnMoveSettings != null && this._ColumnMoveSettings.Count > 0 )
			{
				for ( int i = this._ColumnMoveSettings.Count, j = 0; j < i; j++ )
				{
					( (ColumnSettingCollection)clone.ColumnSettings ).Add( (ColumnSetting)this._ColumnMoveSettings[j].Clone() );
				}
			}

			return clone;
		}

		#endregion // Clone

		#region CopyTo

		/// <summary>
		/// Copies the state of one object to another.
		/// </summary>
		/// <param name="obj">destination of the copy operation</param>
		/// <param name="deep">true to perform a deep copy; false to perform a shallow copy</param>
		public override void CopyTo( ObjectBase obj, bool deep )
		{
			base.CopyTo( obj, deep );

			ColumnMoving clone = (ColumnMoving)obj;

			// Settings are copied only for a deep copy, while the event handlers below are copied
			// in both cases.
			if ( deep && this._ColumnMoveSettings != null &&this.ColumnSettings.Count > 0 )
			{
				for ( int i = this.ColumnSettings.Count, j = 0; j < i; j++ )
				{
					( (ColumnSettingCollection)clone.ColumnSettings ).Add( (ColumnSetting)this.ColumnSettings[j].Clone() );
				}
			}

			// Copy client event for HB
			if ( clone.Grid != null && this.Grid != null && this.HasColumnMovedHandled )
			{
				// The same handler delegate is added to the target grid, so both grids invoke it.
				clone.Grid.GridEvents.AddHandler( WebDataGrid.EventColumnMovedID, this.Grid.GridEvents[ WebDataGrid.EventColumnMovedID ] );
			}
		}

		#endregion // CopyTo

		#endregion // Methods

		#endregion // IInheritableBehavior

		#endregion // Methods
	}


	#region ColumnMovingClientEvents

	#region ColumnMovingClientEvents class

	/// <summary>  
	/// This class represents the column moving behavior for the WebDataGrid. This class
	/// contains all the client events related to the column moving behavior for the WebDataGrid.
	/// </summary>  
	public class ColumnMovingClientEvents : BehaviorClientEventsBase
	{
		#region Constants and Fields

		/// <summary>
		/// IDs 3 to 6 follow the base class's event slots 0 to 2. NumberOfProperties, 7, is those 3
		/// plus the 4 local ones.
		/// </summary>
		private const int HeaderDragStartID = 3;
		private const int HeaderMoveID = 4;
		private const int HeaderDroppedID = 5;
		private const int HeaderDragEndID = 6; 
		/// <summary>
		/// Names are listed in ID order, HeaderDragStart through HeaderDragEnd, to line up with IDs
		/// 3 to 6.
		/// </summary>
		private static string[] _namesLocal = {
											   "HeaderDragStart",
											   "HeaderMove",
											   "HeaderDropped",
											   "HeaderDragEnd"
											   };
		private const int NumberOfPropertiesLocal = 4;
		protected const int NumberOfProperties = 7;

		#endregion Constants and Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="trackViewState"></param>
		public ColumnMovingClientEvents( WebDataGrid owner, bool trackViewState )
			: base( owner, trackViewState )
		{
			// The local names are added after the base names, which is why the local IDs start at
			// 3.
			this.AddNames( _namesLocal );
		}

		#endregion //Constructors

		#region Properties

		#region HeaderDragStart

		/// <summary>
		/// Gets a reference to the JavaScript function called when a header is dragged.
		/// </summary>
		/// <value>A JavaScript function name.</value>
		/// <returns>The JavaScript function that is called when a header is dragged.</returns>
		/// <remarks>The specified string is the name of the JavaScript function (without
		/// parenthesis or parameters) or actual JavaScript code which should be called when
		/// the HeaderDragStart event occurs.
		///</remarks>
		[LocalizedDescription("LD_CV_HeaderDragStart")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.HeaderDragStartEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor," + AssemblyRef.ASSEMBLYREF_WEBDESIGN, typeof(System.Drawing.Design.UITypeEditor))]
		public string HeaderDragStart
		{
			get
			{
				return this.GetProperty( HeaderDragStartID );
			}
			set
			{
				this.SetProperty( HeaderDragStartID, value );
			}
		}

		#endregion //HeaderDragStart

		#region HeaderMove
		/// <summary>
		/// Gets a reference to the JavaScript function called when a column is being moved.
		/// </summary>
		/// <value>A JavaScript function name.</value>
		/// <returns>The JavaScript function that is called when a column is dragged.</returns>
		/// <remarks>The specified string is the name of the JavaScript function (without
		/// parenthesis or parameters) or actual JavaScript code which should be called when
		/// the HeaderMove event occurs.
		/// </remarks>
		///
		[LocalizedDescription("LD_CV_HeaderMove")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.HeaderMoveEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor," + AssemblyRef.ASSEMBLYREF_WEBDESIGN, typeof(System.Drawing.Design.UITypeEditor))]
		public string HeaderMove
		{
			get
			{
				return this.GetProperty( HeaderMoveID );
			}
			set
			{
				this.SetProperty( HeaderMoveID, value );
			}
		}

		#endregion //HeaderMove

		#region HeaderDropped

		/// <summary>
		/// Gets a reference to the JavaScript function called when a header is dropped.
		/// </summary>
		/// <value>A JavaScript function name.</value>
		/// <returns>The JavaScript function that is called when a header is dropped.</returns>
		/// <remarks>The specified string is the name of the JavaScript function (without
		/// parenthesis or parameters) or actual JavaScript code which should be called when
		/// the HeaderDropped event occurs.
		///</remarks>
		[LocalizedDescription("LD_CV_HeaderDropped")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.HeaderDroppedEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor," + AssemblyRef.ASSEMBLYREF_WEBDESIGN, typeof(System.Drawing.Design.UITypeEditor))]
		public string HeaderDropped
		{
			get
			{
				return this.GetProperty( HeaderDroppedID );
			}
			set
			{
				this.SetProperty( HeaderDroppedID, value );
			}
		}

		#endregion //HeaderDropped

		#region HeaderDragEnd

		/// <summary>
		/// Gets a reference to the JavaScript function called when a header is drag ends.
		/// </summary>
		/// <value>A JavaScript function name.</value>
		/// <returns>The JavaScript function that is called when a header is drag ends.</returns>
		/// <remarks>The specified string is the name of the JavaScript function (without
		/// parenthesis or parameters) or actual JavaScript code which should be called when
		/// the HeaderDragEnd event fires.
		///</remarks>
		[LocalizedDescription("LD_CV_HeaderDragEnd")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.HeaderDragEndEventArgs")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor," + AssemblyRef.ASSEMBLYREF_WEBDESIGN, typeof(System.Drawing.Design.UITypeEditor))]
		public string HeaderDragEnd
		{
			get
			{
				return this.GetProperty( HeaderDragEndID );
			}
			set
			{
				this.SetProperty( HeaderDragEndID, value );
			}
		}

		#endregion //HeaderDragEnd
		#endregion //Properties
	}
	#endregion //ColumnMovingClientEvents class



	#endregion //ColumnMovingClientEvents

	/// <summary>
	/// Event argument object that is passed with the <see cref="ColumnMoving.ColumnMoved"/> event.
	/// </summary>
	public class ColumnMovingEventArgs : EventArgs
	{
		#region Constants and Fields

		private ControlDataField	_column;
		private int					_previousVisibleIndex;

		#endregion //Constants and Fields

		#region Constructors

		/// <summary>
		/// Initialize a new <i>ColumnMovingEventArgs</i>.
		/// </summary>
		/// <param name="column">The column being moved.</param>
		/// <param name="previousVisibleIndex">The index the column had before it was moved.</param>
		public ColumnMovingEventArgs( ControlDataField column, int previousVisibleIndex )
		{
			this._column = column;
			this._previousVisibleIndex = previousVisibleIndex;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the column being moved.
		/// </summary>
		public ControlDataField Column
		{
			get
			{
				return this._column;
			}
		}

		/// <summary>
		/// Gets the index that <see cref="Column"/> had before it was moved.
		/// </summary>
		public int PreviousVisibleIndex
		{
			get
			{
				return this._previousVisibleIndex;
			}
		}

		#endregion // Properties
	}
}
