using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// This object defines parameters to be used by column resizing behavior for individual column.
    /// </summary>
    public class ColumnResizeSetting : ColumnSetting
    {
        private string ENABLE_RESIZE_PROP = "rs0";
        private string MIN_WIDTH_PROP = "rs1";
        private string MAX_WIDTH_PROP = "rs2";

        /// <summary>
        /// The value -1 is the default for both width limits.
        /// </summary>
        private const int _minimumWidthDefault = -1;
        private const int _maximumWidthDefault = -1;
        /// <summary>
        /// This constructor creates an instance of ColumnResizeSetting class and associates it with a grid.
        /// </summary>
        /// <param name="grid">The grid that uses the instance of the ColumnResizeSetting class.</param>
        public ColumnResizeSetting(WebDataGrid grid)
            : base(grid)
        {
        }

        /// <summary>
        /// This constructor creates an instance of ColumnResizeSetting class.
        /// </summary>
        public ColumnResizeSetting()
            : base()
        {
        }
        #region Properties

        /// <summary>
        /// Gets or sets Boolean value indicating whether resizing is enabled for the associated column.
        /// </summary>
		[LocalizedDescription("LD_P_EnableResize")]
		[DefaultValue(true)]
        public bool EnableResize
        {
            get
            {
                // Positional indices 0, 1 and 2 hold EnableResize, MinimumWidth and MaximumWidth.
                // PropCount must stay at 3 to match them.
                return GetValue<bool>(0, true);
            }
            set
            {
                this.SetValue(0, value);
            }
        }


        /// <summary>
        /// Gets or sets minimum width of the associated column.
        /// </summary>
		[DefaultValue(_minimumWidthDefault)]
        [LocalizedDescription("LD_P_MinimumWidth")]
        public int MinimumWidth
        {
            get
            {
                return GetValue<int>(1, _minimumWidthDefault);
            }
            set
            {
                this.SetValue(1, value);
            }
        }

        /// <summary>
        /// Gets or sets maximum width of the associated column
        /// </summary>
        [LocalizedDescription("LD_P_MaximumWidth")]
        [DefaultValue(_maximumWidthDefault)]
        public int MaximumWidth
        {
            get
            {
                return GetValue<int>(2, _maximumWidthDefault);
            }
            set
            {
                this.SetValue(2, value);
            }
        }

        #endregion Properties

		#region Internal Properties

		/// <summary>
        /// Gets the associated column key.
        /// </summary>
        protected internal override string FullAddress
        {
            get
            {
                // A setting is addressed by its column key. The client collections are keyed on it
                // when they are loaded.
                return this.ColumnKey;
            }
        }

		/// <summary>
		/// Property that stores the number of properties in this class.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// This must equal the number of positional indices used above, 0 through 2.
				return 3;
			}
		}

		#endregion Internal Properties

		#region StateManagement

		/// <summary>
		/// Implements <see cref="ObjectBase.SaveViewState"/>
		/// </summary>
		protected override object SaveViewState()
		{
			// The property values are copied into ViewState under the rs keys before the base
			// class saves, so that they are part of the saved state.
			this.ViewState[this.ENABLE_RESIZE_PROP] = this.EnableResize;
			this.ViewState[this.MIN_WIDTH_PROP] = this.MinimumWidth;
			this.ViewState[this.MAX_WIDTH_PROP] = this.MaximumWidth;

            return base.SaveViewState();
		}

		/// <summary>
		/// Loads view state for this object.  Overrides <see cref="ObjectBase.LoadViewState"/>
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			// The base state is loaded first. The rs keys are then applied over it, and only the
			// keys that are present are applied, so any absent value keeps its default.
			base.LoadViewState(savedState);

			if (this.ViewState[this.ENABLE_RESIZE_PROP] != null)
				this.EnableResize = (bool)this.ViewState[this.ENABLE_RESIZE_PROP];

			if (this.ViewState[this.MIN_WIDTH_PROP] != null)
				this.MinimumWidth = (int)this.ViewState[this.MIN_WIDTH_PROP];

			if (this.ViewState[this.MAX_WIDTH_PROP] != null)
				this.MaximumWidth = (int)this.ViewState[this.MAX_WIDTH_PROP];
		}

		#endregion StateManagement
    }

    /// <summary>
    /// A typed collection of <see cref="ColumnResizeSetting"/> objects.
    /// </summary>
    public class ColumnResizeSettings : ColumnSettingCollection
    {
        /// <summary>
        /// This constructor creates an instance of ColumnResizeSettings class and associates it with a grid.
        /// </summary>
        /// <param name="grid">The grid that uses the instance of the ColumnResizeSettings class.</param>
        public ColumnResizeSettings(WebDataGrid grid)
            : base(grid)
        {
        }

        /// <summary>
        /// This constructor creates an instance of ColumnResizeSettings class.
        /// </summary>
        public ColumnResizeSettings()
        {
        }

        #region Methods
        #region Overrides

        /// <summary>
        /// Overrides <see cref="ClientStateCollectionBase.CreateCollectionObject"/>.
        /// </summary>
        /// <returns>An instance of ColumnResizeSetting.</returns>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return new ColumnResizeSetting(this.Grid);
        }

        #endregion Overrides

		/// <summary>
		/// Adds collection object to the end of the collection.
		/// </summary>
		/// <param name="columnResizeSetting">Add columnResizeSetting object to collection</param>
        public void Add(ColumnResizeSetting columnResizeSetting)
        {
            this.InternalAdd(columnResizeSetting);
            // The collection is marked dirty only after tracking has begun, so additions made from
            // markup are not written to view state.
            if (((IStateManager)this).IsTrackingViewState)
                this.SetDirty();
        }

        /// <summary>
        /// Returns index of first occurance of ColumnResizeSetting object.
        /// </summary>
        /// <param name="item">Find object in collection</param>
        /// <returns>Returns index of first occurance of ColumnResizeSetting object across entire Collection</returns>
        public int IndexOf(ColumnResizeSetting item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Inserts item into Collection at given index.
        /// </summary>
		/// <param name="index">The index at which to insert ColumnResizeSetting object.</param>
        /// <param name="item">The ColumnResizeSetting object to insert</param>
        public void Insert(int index, ColumnResizeSetting item)
        {
            base.InternalInsert(index, item);
        }

        /// <summary>
        /// Returns a boolean value indicating if item is contained in collection.
        /// </summary>
        /// <param name="item">Item to look for in collection.</param>
        /// <returns>Returns a boolean value indicating if item is contained in collection.</returns>
        public bool Contains(ColumnResizeSetting item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Removes item from collection;
        /// </summary>
        /// <param name="item">Item to remove</param>
        public void Remove(ColumnResizeSetting item)
        {
            this.InternalRemove(item);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns element of collection at index.
        /// </summary>
        public ColumnResizeSetting this[int index]
        {
            get
            {
                return (ColumnResizeSetting)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Gets the element of collection at columnKey.
        /// </summary>
        public ColumnResizeSetting this[string columnKey]
        {
            get
            {
                return base[columnKey] as ColumnResizeSetting ;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// This object allows end users to resize columns in web grid at runtime by dragging the grid borders
    /// </summary>
    [LocalizedDisplayName("BHVR_ColumnResizing")]
    [LocalizedDescription("BHVRD_ColumnResizing")]
    public class ColumnResizing : GridBehavior, IColumnSettings, IColumnResizing, IBehaviorInterface, IInheritableBehavior, IHierarchicalBehavior
    {

        #region Constants and Fields

        internal const string BehaviorName = "ColumnResizing";

        private ColumnResizeSettings _columnResizeSettings;

        private ColumnResizingAutoPostBackFlags _columnResizingAutoPostBackFlags;

        private RoleInfo[] _roleInfos = new RoleInfo[]{
															new RoleInfo("ResizeIndicator", -1, null, RoleTransitionType.None),
													  };

		private const string RESIZEINDICATORCSSCLASS = "P0";
		private const string ENABLE_INHERITANCE = "P1";
        #endregion
      
        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ColumnResizing"/> class.
        /// </summary>
        public ColumnResizing() : base()
        {
        }

        #endregion Constructors

        #region Public

        #region Properties

        /// <summary>
        /// gets or sets the value indicating whether the behavior should be enabled
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WDG_B_P_Enabled")]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Behavior")]
        public override bool Enabled
        {
            get
            {
                return GetValue(ENABLED, true);
            }
            set
            {
                Boolean oldValue = this.Enabled;

                this.SetValue(ENABLED, value);

                // The client scripts are loaded or unloaded only when the value actually changes
                // and the grid has finished initializing. Setting the same value again, or setting
                // it during markup parsing, leaves the load state alone.
                if (oldValue != value && this.Grid != null && this.Grid.IsInitialized)
                {
                    if (value)
                        this.OnLoad();
                    else
                        this.OnUnload();
                }

                // A child grid must agree with the behavior that governs it. That is its band's
                // ColumnResizing when the band has behaviors, and otherwise the owning grid's
                // ColumnResizing. A mismatch throws, and it throws after the new value has already
                // been stored.
                if (this.Grid != null && this.Grid is ContainerGrid)
                {
                    if (((ContainerGrid)this.Grid).BandHasBehaviors && ((ContainerGrid)this.Grid).Band.Behaviors.ColumnResizing != null)
                    {
                        if (((ContainerGrid)this.Grid).Band.Behaviors.ColumnResizing.Enabled != value)
                            throw new InvalidOperationException(SR.GetString("WHDG_CR_ResizingEnabledException"));
                    }
                    else
                    {
                        // When the band has no behaviors of its own, a missing ColumnResizing on
                        // the owning grid also counts as a mismatch and throws.
                        if (((ContainerGrid)this.Grid).ParentRow.OwnerControl.Behaviors.ColumnResizing == null ||
                        ((ContainerGrid)this.Grid).ParentRow.OwnerControl.Behaviors.ColumnResizing.Enabled != value)
                            throw new InvalidOperationException(SR.GetString("WHDG_CR_ResizingEnabledException"));
                    }
                    
                }
            }
        }

		#region ColumnSettings

		/// <summary>
		/// Serializer method for ColumnSettings.  Not intended for use outside of the dxp code base.
		/// </summary>
		protected bool ShouldSerializeColumnSettings()
		{
			return true;
		}

		/// <summary>
		/// Gets a <see cref="ColumnResizeSettings"/> object to which colum resizing is applied to the associated WebDataGrid.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_P_ColumnResizeSettings")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[NotifyParentProperty(true)]
		public ColumnResizeSettings ColumnSettings
		{
			get
			{
				if (this._columnResizeSettings == null)
				{
					this._columnResizeSettings = new ColumnResizeSettings(this.Grid);
					// A collection created after tracking has started must track at once.
					// Otherwise changes made to it during this request would not reach view state.
					if (this.IsTrackingViewState)
					{
						((IStateManager)this._columnResizeSettings).TrackViewState();
					}
				}

				return this._columnResizeSettings;
			}
		}

		#endregion ColumnSettings

        /// <summary>
        /// Overrides <see cref="GridBehavior.Name"/>
        /// </summary>
        public override string Name
        {
            get
            {
                return ColumnResizing.BehaviorName;
            }
        }

        /// <summary>
        /// Gets/sets resize indicator's CSS class which will be applied to a help line element
        /// that is shown as user is dragging grid's border to resize.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ResizeIndicatorCssClass")]
        public string ResizeIndicatorCssClass
        {
            get
            {
                return GetValue(RESIZEINDICATORCSSCLASS,"");
            }
            set
            {
                SetValue(RESIZEINDICATORCSSCLASS, value);
            }
        }

        #endregion Properties

        #region Methods

        #region Overrides

        /// <summary>
        /// Overrides <see cref="GridBehavior.RegisterScripts"/>.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDragDrop.js"));
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridColumnResizing.js"));
        }

        #region AutoPostBackFlags

        /// <summary>
        /// An object that specifies which column resizing events will be aut postback events.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ColumnResizingAutoPostBackFlags")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ColumnResizingAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if(_columnResizingAutoPostBackFlags == null)
                {
                    // The flags start tracking view state only if this behavior is already
                    // tracking when they are first read.
                    _columnResizingAutoPostBackFlags = new ColumnResizingAutoPostBackFlags(this.IsTrackingViewState);
                }
                return _columnResizingAutoPostBackFlags;
            }
        }

        /// <summary>
        /// Serializer method for AutoPostBackFlags.  Not intended for use outside of the dxp code base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            // The flags are serialized only when they exist and ColumnResized is true. IsEmpty is
            // just the negation of ColumnResized.
            return _columnResizingAutoPostBackFlags != null && !_columnResizingAutoPostBackFlags.IsEmpty;
        }

        #endregion //AutoPostBackFlags
		
        #region ClientEvents

        /// <summary>
        /// An object on which client-side events can be bound to their handlers.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnResizingClientEvents ColumnResizingClientEvents
        {
            get
            {
                return ClientEvents as ColumnResizingClientEvents;
            }
        }

        /// <summary>
        /// Overrides CreateClientEvents to include ColumnResizing's ClientEvents.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
			return new ColumnResizingClientEvents(this.Grid, true);
        }

        #endregion ClientEvents

        #region Server objects

        /// <summary>
        /// Occurs when a column resize is performed.
        /// </summary>
        [LocalizedDescription("LD_WDG_COLUMNRESIZING_E_ColumnResized")]
        [Browsable(false)]
        public event ColumnResizedEventHandler ColumnResized
        {
            add
            {
                // Subscribers are kept on the grid under the ColumnResized event id, not on the
                // behavior, so copying or cloning the behavior does not carry them over by itself.
                this.Grid.ColumnResized += value;
            }
            remove
            {
                this.Grid.ColumnResized -= value;
            }
        }

        /// <summary>
        /// Gets whether ColumnResized event has a subscriber.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasColumnResizedHandled
        {
            get
            {
                // last check if the handler has subscribed.
                return ((WebDataGrid)this.Grid).GridEvents[WebDataGrid.EventColumnResizedID] != null;
            }
        }

        /// <summary>
        /// Rases the ColumnResized event of column resizing behavior.
        /// </summary>
        /// <param name="e">A ColumnResizingEventArgs that contains details abour resizing.</param>
        protected internal void OnColumnResized(ColumnResizingEventArgs e)
        {
            // The handler is looked up in the grid's event list, because the ColumnResized event
            // accessors store subscribers on the grid rather than on this behavior.
            if (this.Grid != null && HasColumnResizedHandled)
            {
                ColumnResizedEventHandler columnResizedHandler = this.Grid.GridEvents[WebDataGrid.EventColumnResizedID] as ColumnResizedEventHandler;
                if (columnResizedHandler != null)
                {
                    columnResizedHandler(this, e);
                }
            }
        }

        #endregion

        /// <summary>
        /// Overrides <see cref="GridBehavior.OnAction"/>.
        /// </summary>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            base.OnAction(actionType, id, value, tag);

            // The value arrives as a JSON object with the keys SourceColumn, ResizedColumns and
            // OriginalWidths, plus an optional hierarchical key. ResizedColumns and OriginalWidths
            // are parallel arrays, so entry i of each describes the same column.
            if (actionType == "ColumnResized")
            {
                // value is a JSON string holding the source column, the columns resized and their original widths.
                
                System.Web.Script.Serialization.JavaScriptSerializer serializer = 
                    new System.Web.Script.Serialization.JavaScriptSerializer();
                System.Collections.Generic.Dictionary<string, object> deserializedData = 
                serializer.DeserializeObject((string)value) as System.Collections.Generic.Dictionary<string, object>;

                GridField c = Grid.Fields.FromKey((string)deserializedData["SourceColumn"]) as GridField;

                //Get the Columns that were resized.
                object[] resizedColumns = (object[])deserializedData["ResizedColumns"];
                GridField[] columnsResized = new GridField[resizedColumns.Length];
                for (int i = 0; i < resizedColumns.Length; i++)
                {
                    columnsResized[i] = Grid.Fields.FromKey((string)resizedColumns[i]) as GridField;
                    //in a hierarchical grid the main grid's field is updated to the new width.
                    if (deserializedData.ContainsKey("hierarchical") && Grid is ContainerGrid)
                    {                        
                        var col = ((ContainerGrid)Grid).MainGrid.Columns.FromKey((string)resizedColumns[i]) as GridField;
                        if (col != null)
                            col.Width = columnsResized[i].Width;
                    }
                }

                //populate the original column widths, which are being converted from a string back to a Unit.
                object[] initialWidths = (object[])deserializedData["OriginalWidths"];
                Unit[] initialUnits = new Unit[initialWidths.Length];
                for (int i = 0; i < initialWidths.Length; i++)
                {
                    // Each original width comes back as text, such as "120px", and Unit.Parse
                    // turns it into a Unit. For example, "120px" becomes a Unit of 120 pixels. A
                    // string that Unit.Parse cannot read throws here, before any event is raised.
                    initialUnits[i] = Unit.Parse((string)initialWidths[i]);
                }
                ColumnResizingEventArgs args = new ColumnResizingEventArgs(c, columnsResized, initialUnits);

                //Raise the ColumnResized event
                if (deserializedData.ContainsKey("hierarchical") && Grid is ContainerGrid)
                    ((ContainerGrid)this.Grid).MainGrid.OnColumnResized(((ContainerGrid)this.Grid).MainGrid, args);
                else
                    this.OnColumnResized(args);
            }
        }
		/// <summary>
		/// Property that stores the number of properties in this class.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return 3;
			}
		}

        /// <summary>
        /// Method is called before the client properties are saved.
        /// Override it to save your own client properties in here using the <see cref="ClientPropertiesBase.WriteClientOnlyProperty"/> method of the <see cref="ClientPropertiesBase"/> object of this class.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The indicator class is resolved through the ResizeIndicator role, which is role
            // index 0 in _roleInfos.
            this.WriteClientOnlyProperty("ric", this.ResolveCssClass(this.ResizeIndicatorCssClass, RoleIndices.ResizeIndicator));
            // The apcr property tells the client whether a finished resize posts back.
            this.WriteClientOnlyProperty("apcr", this.AutoPostBackFlags.ColumnResized);

            //agc check since behavior doesn't know about manual paging.  DE will not be resizeable, but won't pick up autogeneratecolumns property 
            if (this.Grid is ContainerGrid)
            {  this.WriteClientOnlyProperty("agc", this.Grid.AutoGenerateColumns || ((ContainerGrid)this.Grid).Band == null || this.Grid.Columns.Count != ((ContainerGrid)this.Grid).Band.Columns.Count);

               // The imld flag passes the manual load-on-demand state of a child grid to the
               // client. It is written only for container grids.
               this.WriteClientOnlyProperty("imld", ((ContainerGrid)this.Grid).IsManualLoadOnDemand);
            }

			base.SaveClientProperties();
        }

        /// <summary>
        /// adds collections to the list to save
        /// </summary>
        /// <param name="collectionList"></param>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
			base.SaveClientCollections(collectionList);
			collectionList.Add(this.ColumnSettings);
        }

		/// <summary>
		/// loads the client collections
		/// </summary>
		/// <param name="collections"></param>
		protected override void LoadClientCollections(object[] collections)
		{
			// Only the first collection is read, and it is keyed by column key. Its order matches
			// SaveClientCollections, which adds ColumnSettings after whatever the base class
			// saves.
			Dictionary<string, object> colToEnableResize = collections[0] as Dictionary<string, object>;
			//foreach key (column key) we get all the collection items, (along with their properties that were defined on the client
			foreach (KeyValuePair<string, object> kvp in colToEnableResize)
			{
				// When the client sends a column that has no server-side setting yet, a new
				// setting is created with that key and added first, and then the client properties
				// are applied to it.
				ColumnResizeSetting setting = this.ColumnSettings[kvp.Key];
				if (setting == null)
				{
					setting = new ColumnResizeSetting();
					setting.ColumnKey = kvp.Key;
					// The ColumnSettings getter above has already created _columnResizeSettings,
					// so the field is not null at this point.
					this._columnResizeSettings.Add(setting);
				}

				if (setting != null)
					((IClientState)setting).LoadClientProperties(kvp.Value as object[]);
			}
		}

		/// <summary>
		/// loads the transaction list of the client collections
		/// </summary>
		/// <param name="collections"></param>
		protected override void LoadClientCollectionsTransactionList(object[] collections)
		{
			base.LoadClientCollectionsTransactionList(collections);

			Dictionary<string, object> colToEnableResize = collections[0] as Dictionary<string, object>;

			if (colToEnableResize != null)
				if (colToEnableResize.Count > 0)
				{
					foreach (KeyValuePair<string, object> kvp in colToEnableResize)
					{
						// Each transaction entry is a triple of column key, positional property
						// index and new value. The index is handed on to LoadPositionalProperty
						// unchanged.
						object[] transaction = (object[])kvp.Value;
						// This reads the ColumnSettings property, so the collection is created
						// lazily here when it does not exist yet.
						ColumnResizeSetting setting = this.ColumnSettings[(string)transaction[0]];
						if (setting == null)
						{
							setting = new ColumnResizeSetting();
							setting.ColumnKey = (string)transaction[0];
							this._columnResizeSettings.Add(setting);
						}
						if (setting != null)
							((IClientState)setting).LoadPositionalProperty((int)transaction[1], transaction[2]);
					}
				}
		}

		/// <summary>
		/// OVerride to return info about a particualr role.
		/// </summary>
		/// <param name="index">Index of the role.</param>
		/// <returns>The role.</returns>
		protected override RoleInfo GetRoleInfo(int index)
		{
			// An index outside 0 to GetRoleCount()-1 returns null. Raising the count needs a
			// matching entry in _roleInfos.
			if (index < 0 || index >= this.GetRoleCount())
			{
				return null;
			}

			return this._roleInfos[index];
		}

		/// <summary>
		/// The number of roles for this object.
		/// </summary>
		/// <returns>The number of roles for this object.</returns>
		protected override int GetRoleCount()
		{
			// This must equal the length of _roleInfos.
			return 1;
		}
		#endregion
	
        #endregion Methods
        #endregion Public


        #region Internal

        #region Properties

        ColumnSettingCollection IColumnSettings.ColumnSettings
        {
            get
            {
                return this.ColumnSettings;
            }
        }


        /// <summary>
        /// Name of the IColumnSettings  Item (used for exceptions)
        /// </summary>
        string IColumnSettings.ItemName
        {
            get
            {
                return SR.GetString("ColumnResizingSettingName");
            }
        }

        #endregion Properties

        #endregion Internal

        #region Private

		#region StateManagement

		/// <summary>
		/// Implements <see cref="ObjectBase.TrackViewState"/>
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			// Settings created before tracking began start tracking here. Settings created later
			// start tracking in the ColumnSettings getter.
			if (this.IsTrackingViewState)
			{
				if (this._columnResizeSettings != null)
					((IStateManager)this._columnResizeSettings).TrackViewState();
			}
		}

		/// <summary>
		/// Implements <see cref="ObjectBase.SaveViewState"/>
		/// </summary>
		protected override object SaveViewState()
		{
			ArrayList savedState = new ArrayList();

            savedState.Add(base.SaveViewState());

			// The view state is a two-slot ArrayList holding the base state and then the settings
			// state. LoadViewState reads it by these same positions, so the order must stay the
			// same in both methods.
			savedState.Add(this._columnResizeSettings == null ? null : ((IStateManager)this.ColumnSettings).SaveViewState());

			return savedState;
		}

		/// <summary>
		/// Loads view state for this object.  Overrides <see cref="ObjectBase.LoadViewState"/>
		/// </summary>
		protected override void LoadViewState(object savedState)
		{

            ArrayList arr = (ArrayList)savedState;
            base.LoadViewState(arr[0]);
			
			// A null second slot means no settings collection existed when the state was saved. In
			// that case the collection is not created on load.
			if (arr[1] != null)
				((IStateManager)this.ColumnSettings).LoadViewState(arr[1]);
		}

		#endregion StateManagement

        #region IInheritableBehavior 

		/// <summary>
		/// Gets or sets the value indicating whether inheritance is enabled for this behavior.
		/// </summary>
		[NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
        public bool EnableInheritance
        {
            get
            {
                return GetValue(ENABLE_INHERITANCE,false);
            }
            set
            {
                this.SetValue(ENABLE_INHERITANCE,value);
            }
        }

        /// <summary>
        /// The band's ColumnResized handlers, or the parent grid's, are added to this grid, so that
        /// a child grid raises the same server handlers. Nothing is added when no handler is
        /// present.
        /// </summary>
        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            if (Grid != null)
            {
                if (band is Band)
                {
                    if (((Band)band).BehaviorEvents[Band.EventColumnResizedID] != null)
                        Grid.GridEvents.AddHandler(WebDataGrid.EventColumnResizedID, ((Band)band).BehaviorEvents[Band.EventColumnResizedID]);
                }
                else if (band is WebHierarchicalDataGrid)
                {
                    if (((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventColumnResizedID] != null)
                        Grid.GridEvents.AddHandler(WebDataGrid.EventColumnResizedID, ((WebHierarchicalDataGrid)band).GridView.GridEvents[WebDataGrid.EventColumnResizedID]);
                }
            }
        }

        #endregion

        public override object Clone()
        {
            // The settings are cloned one by one into the new instance. The flags object is
            // assigned by reference, so both instances end up holding the same flags object.
            ColumnResizing instance = (ColumnResizing)base.Clone();

            if (_columnResizeSettings != null && _columnResizeSettings.Count > 0)
            {
                int count = this._columnResizeSettings.Count;
                for (int i = 0; i < count; i++)
                {
                    ((ColumnSettingCollection)instance.ColumnSettings).Add((ColumnSetting)this._columnResizeSettings[i].Clone());
                }
            }
            if (_columnResizingAutoPostBackFlags != null)
            {
                instance._columnResizingAutoPostBackFlags = this.AutoPostBackFlags;
            }

            return instance;
        }

        public override void CopyTo(ObjectBase obj, bool deep)
        {
            base.CopyTo(obj, deep);

            ColumnResizing column = (ColumnResizing)obj;

            // Settings are copied only on a deep copy. Handlers are added to the target grid
            // whenever both grids exist and a handler is subscribed.
            if (deep && _columnResizeSettings != null && this.ColumnSettings.Count > 0)
            {
                  int count = this.ColumnSettings.Count;
                for (int i = 0; i < count; i++)
                {
                    ((ColumnSettingCollection)column.ColumnSettings).Add((ColumnSetting)this.ColumnSettings[i].Clone());
                }
            }
            if (column.Grid != null && this.Grid != null && this.HasColumnResizedHandled)
            {
                column.Grid.GridEvents.AddHandler(WebDataGrid.EventColumnResizedID, this.Grid.GridEvents[WebDataGrid.EventColumnResizedID]);
            }

            if (_columnResizingAutoPostBackFlags != null)
            {
                // CopyTo reads the target's AutoPostBackFlags getter, which creates the target's
                // flags object when it is missing.
                _columnResizingAutoPostBackFlags.CopyTo(column.AutoPostBackFlags);
            }
        }

        #endregion Private
    }

    /// <summary>
    /// Defines information about AutoPostBack settings on the client
    /// </summary>
    public class ColumnResizingAutoPostBackFlags : ObjectBase
    {
        #region Constants and Fields

        private const string ColumnResizedID = "columnResized";
        #endregion Constants and Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ColumnResizingAutoPostBackFlags"/> class.
        /// </summary>
        /// <param name="trackViewState">indicates if any state changes should be tracked</param>
        public ColumnResizingAutoPostBackFlags(bool trackViewState)
            : base(trackViewState)
        {
        }

        #endregion //Constructors

        #region Properties
        /// <summary>
        /// gets or sets the value indicating whether <see cref="ColumnResized"/> will cause a postback.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ColumnResizingAutoPostBackFlags_P_ColumnResized")]
        [DefaultValue(false)]
        public bool ColumnResized
        {
            get { return base.GetValue<bool>(ColumnResizingAutoPostBackFlags.ColumnResizedID, false); }
            set { base.SetValue<bool>(ColumnResizingAutoPostBackFlags.ColumnResizedID, value); }
        }

        /// <summary>
        /// Gets a value indicating if this instance is empty.
        /// </summary>
        /// <value></value>
        public override bool IsEmpty
        {
            get
            {
                return !this.ColumnResized;
            }
        }

        #endregion //Properties

        #region Overrides

        #region ToString
        /// <summary>
        /// Provides a string representation for this object
        /// </summary>
        /// <returns>Returns a System.String that represents the current Object.</returns>
        public override string ToString()
        {
            if (this.IsEmpty)
                return string.Empty;

            // When the localized string is empty, the fixed text is used.
            string hasData = SR.GetString("LD_HasData");
            return string.IsNullOrEmpty(hasData) ? "(Has Data)" : hasData;
        }
        #endregion //ToString

        #endregion //Overrides
    }

    /// <summary>
    /// ClientEvents implementation for ColumnResizing behavior.  Used to get the client-side EventHandler assigned to the events.
    /// </summary>
    /// <seealso cref="Infragistics.Web.UI.GridControls.WebDataGrid.ClientEvents"/>
 	public class ColumnResizingClientEvents : BehaviorClientEventsBase
    {

		#region Constants and Fields

		/// <summary>
		/// The ids 3 to 5 continue after the base class properties, and NumberOfProperties is 6,
		/// which is 3 base properties plus 3 local ones. Subclasses offset their ids from 6.
		/// </summary>
		private const int ColumnResizingID = 3;
		private const int ColumnResizeDraggingID = 4;
		private const int ColumnResizedID = 5;
		
		#endregion Constants and Fields
		
        #region Constructors

		/// <summary>
		/// Number of Properties defined on this class
		/// </summary>
		/// <remarks>
		/// Must guarantee that the number matches the actual.  Used in <see cref="GridBehavior.PropCount"/>
		/// </remarks>
		private const int NumberOfPropertiesLocal = 3;

		/// <summary>
		/// Number of properties in class hierarchy.  Used as an offset when calculating property indices for sub-classes.
		/// </summary>
		protected const int NumberOfProperties = 6;


		/// <summary>
		/// Initializes a new instance of the ColumnResizingClientEvents class.
		/// </summary>
		/// <param name="owner">The WebDataGrid control of the ColumnResizingClientEvents object.</param>
		/// <param name="trackViewState">Indicates if the state of the client events should be tracked.</param>
		public ColumnResizingClientEvents(WebDataGrid owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // The local event names are registered for these event properties.
            this.AddNames(ColumnResizingClientEvents._namesLocal);
        }

        #endregion Constructors

        #region Properties
        #region ColumnResizing
		
		/// <summary>
        /// name of the JS function that is called when a grid column is resized. 
        /// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_ColumnResizing")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.ColumnResizingEventArgs")]
		[SwitchToDesignView(true)]
		public string ColumnResizing
		{
			get
			{
				return GetProperty(ColumnResizingID);
			}
			set
			{
				SetProperty(ColumnResizingID, value);
			}
		}
		#endregion //ColumnResizing
		#region ColumnResizeDragging
		
		/// <summary>
        /// name of the JS function that is called when column resizing is in progress. 
        /// </summary>
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_ColumnResizeDragging")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.ColumnResizeDraggingEventArgs")]
		public string ColumnResizeDragging
		{
			get
			{
				return GetProperty(ColumnResizeDraggingID);
			}
			set
			{
				SetProperty(ColumnResizeDraggingID, value);
			}
		}
		#endregion //ColumnResizeDragging
		#region ColumnResized
		
		/// <summary>
        /// name of the JS function that is called when a grid column is resized.  
        /// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_ColumnResized")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.ColumnResizedEventArgs")]
		[SwitchToDesignView(true)]
		public string ColumnResized
		{
			get
			{
				return GetProperty(ColumnResizedID);
			}
			set
			{
				SetProperty(ColumnResizedID, value);
			}
		}
		#endregion //ColumnResized
        #endregion Properties

        #region Methods
        #region Overrides

        #region Names

		#region _namesLocal
		/// <summary>
		/// The order of these names must match ids 3, 4 and 5.
		/// </summary>
		static private string[] _namesLocal = { 
		    "ColumnResizing", "ColumnResizeDragging", "ColumnResized"
        
		};
		#endregion // _namesLocal



		#endregion //Names
        #endregion Methods
        #endregion Overrides
    }

    /// <summary>
    /// Class for provding event arguments
    /// </summary>
    public class ColumnResizingEventArgs : EventArgs
    {
        private Unit[] _originalWidths;
        private GridField _column;
        private GridField[] _columnsResized;

        /// <summary>
        /// Creates an instance of <see cref="ColumnResizingEventArgs"/>.
        /// </summary>
        /// <param name="column">The column being resized.</param>
        /// <param name="columnsResized">The columns that had their width affected by the resize.</param>
        /// <param name="originalWidths">The original column widths of columns being resized</param>
        public ColumnResizingEventArgs(GridField column, GridField[] columnsResized, Unit[] originalWidths)
        {
            this._originalWidths = originalWidths;
            this._column = column;
            this._columnsResized = columnsResized;            
        }

        /// <summary>
        /// The column being resized.
        /// </summary>
        public GridField Column
        {
            get
            {
                return this._column;
            }
        }


        /// <summary>
        /// The columns that had their width affected by the resize.
        /// </summary>
        public GridField[] ColumnsResized
        {
            get
            {
                return this._columnsResized;
            }
        }

        /// <summary>
        /// The width of the adjacent columns prior to resizing.
        /// </summary>
        public Unit[] OriginalWidths
        {
            get
            {
                return this._originalWidths;
            }
        }
    }

    /// <summary>
    /// Defines parameters to be used by column editing for individual column.
    /// </summary>
    public class ColumnEditSetting : ColumnSetting
    {
        #region Ctor

        /// <summary>
        /// This constructor creates an instance of ColumnEditSetting class and associates it with a grid.
        /// </summary>
        /// <param name="grid">The grid that uses the instance of the ColumnEditSetting class.</param>
        public ColumnEditSetting(WebDataGrid grid)
            : base(grid)
        {
        }

        /// <summary>
        /// This constructor creates an instance of ColumnEditSetting class.
        /// </summary>
        public ColumnEditSetting()
            : base()
        {
        }

        #endregion Ctor

        #region Properties


        /// <summary>
        /// EditorID and ReadOnly are stored under string keys, not positional indices.
        /// </summary>
        private const string EDITORID = "CE0";
        
        /// <summary>
        /// Gets or sets ID of editor associated with current column
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_P_EditorID")]
        [Editor("Infragistics.Web.UI.Design.SupportEmbeddableEditorsIDEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string EditorID
        {
            get
            {
                return GetValue<string>(EDITORID, string.Empty);
            }
            set
            {
                SetValue(EDITORID, value); 
            }
        }

        private const string ValidatorIDID = "VID";

        /// <summary>
        /// Gets or sets the ID of the validator control associated with the grid cell 
            /// that is going to be in edit mode for the column.
        /// </summary>
        /// <remarks>
            /// Setting the ValidatorID property is valid only if the EditorID property is not empty. 
            /// If the EditorID property is empty a new Editor of type "Text" will be created for
            /// the current column.
            /// </remarks>
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ColumnEditorValidatorID,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ColumnEditor_P_ValidatorID")]
        public string ValidatorID
        {
            get
            {
                return GetValue<string>(ValidatorIDID, string.Empty);
            }
            set
            {
                SetValue(ValidatorIDID, value); 
            }
        }

        /// <summary>
        /// Gets object that represents the instance of the ISupportEmbeddableEditors object associated with this instance.
        /// </summary>
        [LocalizedDescription("LD_P_Editor")]
        [Browsable(false)]
        public Control Editor 
        {
            get
            {
                string editorID = this.EditorID;

                // The page lookup is done once and cached. A control found on the page is returned
                // only when it supports embeddable editors. Otherwise an editor provider with the
                // same ID is used, and null is returned when no provider matches.
                if (this._editor == null && Grid != null &&
                        editorID != null && editorID.Length > 0)
                {
                    this._editor =  this.Grid.Page.FindControl(editorID);
                }
                
                // editors which exist on the page take precedence over internal editors.
                if (this._editor != null && this._editor is ISupportEmbeddableEditors)
                    return this._editor;
                
                // internal editors should not be raised like normal editors, given they have an Owner, ie. this.Grid
                if (Grid != null && editorID != null && editorID.Length > 0)
                {
                    foreach (EditorProviderBase editorProviderBase in this.Grid.EditorProviders)
                    {
                        if (editorProviderBase.ID.Equals(editorID))
                            return editorProviderBase.GetEditor();
                    }
                }
                return null;
            }
		}

        private Control _editor;
        #endregion Properties
        #region Methods
        private const string READ_ONLY_ID = "CE2";

		/// <summary>
		/// Gets or sets a value indicating if the cell is uneditable
		/// </summary>
		[LocalizedDescription("LD_P_ReadOnly")]
		[DefaultValue(false)]
		public virtual bool ReadOnly 
		{
			get
			{
				return GetValue<bool>(READ_ONLY_ID, false);
			}
			set
			{
				SetValue(READ_ONLY_ID,value); 
			}
		}

        /// <summary>
        /// Method is called before the client properties are saved.
        /// </summary>
        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
            string thisValidatorID = this.ValidatorID;

            // null and empty are treated the same
            if (thisValidatorID != null && thisValidatorID.Length == 0)
                thisValidatorID = null;

            Page page = null;
            // A null controlToValidateID means any validator with a matching ID is accepted.
            string controlToValidateID = null;
            
            // save the embedded editorID if one exists
            if (!string.IsNullOrEmpty(this.EditorID) && !this.IsInternalEditor())
            {
                this.WriteClientOnlyProperty("eid", this.EditorID);
                // save the validator id as well
                if (thisValidatorID != null)
                {
                    Control target = (this.OwnerCollection == null) ? null : this.OwnerCollection.Grid;

                    // With nested grids, the validator's target is the main grid's ID.
                    if (target is ContainerGrid)
                    {
                        // we are involved in a chain of control to target IDs
                        // make sure we are fully resolved with respect to grids
                        target = ((ContainerGrid)target).MainGrid;
                    }
                    if (target != null)
                    {
                        // basically want to re-target our validated control id to target grid
                        if (page == null)
                        {
                            page = target.Page;
                        }
                        controlToValidateID = target.ID;
                    }
                }
            }
            else if (!string.IsNullOrEmpty(this.EditorID) && this.OwnerCollection != null && this.OwnerCollection.Grid != null)
            {
                // This branch prefixes the editor ID with the grid's ClientID and an underscore.
                // For example, a grid with ClientID g1 and editor e1 gives "g1_e1".
                this.WriteClientOnlyProperty("eid", this.OwnerCollection.Grid.ClientID + "_" + this.EditorID);
                // save the validator id as well
				if (thisValidatorID != null)
				{
					page = this.OwnerCollection.Grid.Page;
					controlToValidateID = (this.OwnerCollection.Grid is ContainerGrid) ? ((ContainerGrid)this.OwnerCollection.Grid).MainGrid.ID : this.OwnerCollection.Grid.ID;
				}
			}
            if (thisValidatorID != null)
            {
                ValidatorCollection validatorCollection = (page == null) ? null : page.Validators;
                if (validatorCollection != null)
                {
                    int sz = validatorCollection.Count;
                    // The validators are searched from last to first. The first match by ID whose
                    // ControlToValidate equals the target grid ID, or any ID match when there is
                    // no target, supplies the client ID.
                    while (sz-- > 0)
                    {
                        BaseValidator validator = validatorCollection[sz] as BaseValidator;

                        if (validator != null && validator.ID.Equals(thisValidatorID))
                        {
                            // if controlToValidateID was not null, this means that we
                            // are resolved into a given target grid.
                            //   --- if this target was null, then we probably dont have to care which 
                            //       control we are validating for
                            if (controlToValidateID == null || validator.ControlToValidate.Equals(controlToValidateID))
                            {
                                thisValidatorID = validator.ClientID;
                                break;
                            }
                        }
                    }
                }
                // When no validator matches, the raw validator ID is sent unchanged.
                this.WriteClientOnlyProperty("vid", thisValidatorID);
            }            
            // The read-only flag is always written, even when it is false.
            this.WriteClientOnlyProperty("ro", ReadOnly);
        }

        private bool IsInternalEditor()
        {
            if (this.Grid == null || string.IsNullOrEmpty(this.EditorID) || this.Editor == null)
                return false;
            // editors which exist on the page take precedence over internal editors.
            return !(this._editor is ISupportEmbeddableEditors);
        }

        #endregion Methods

		/// <summary>
		/// Property that stores the number of properties in this class.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Only one positional property is counted, even though EditorID, ValidatorID and
				// ReadOnly are all stored under string keys.
				return 1;
			}
		}
    }
}
