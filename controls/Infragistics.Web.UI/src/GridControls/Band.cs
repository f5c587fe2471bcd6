using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public class Band : ObjectBase, IBand, ICollectionObject
    {
        // JS DataGridBand
        public Band()
        {
        }

        // keys
        private const string KEY_KEY = "B0";
        private const string ALT_ITEM_CSS_KEY = "B1";
        private const string FOOTER_CAPTION_CSS_KEY = "B2";
        private const string HEADER_CAPTION_CSS_KEY = "B3";
        private const string ITEM_CSS_KEY = "B4";
        private const string CELL_SPACING_KEY = "B5";
        private const string SHOW_FOOTER_KEY = "B6";
        private const string SHOW_HEADER_KEY = "B7";
        private const string DATA_MEMBER_KEY = "B8";
        private const string EXPANDABLE_AREA_CSS_KEY = "B9";
        private const string WIDTH_KEY = "B10";
        private const string EXPANSION_COLUMN_CSS_KEY = "B11";
        private const string DEFAULT_COLUMN_WIDTH_KEY = "B12";
        private const string DATA_KEY_FIELDS_KEY = "B13";
        private const string HEIGHT_KEY = "B14";
        private const string AUTOGENERATECOLUMNS_KEY = "B15";

        // private fields
        private BandCollection _ownerCollection;
        private BandCollection _bands;
        private BandBehaviors _behaviors;
        private GridFieldCollection _columnsCollection;
        private WebHierarchicalDataGrid _owner;
        private GridBehaviorsImageButton _expandButton;
        private GridBehaviorsImageButton _collapseButton;
        private bool _isSelfReference;
        private GroupingSettings _groupingSettings;
        private DataGridAutoPostBackFlags _autoPostBackFlags;
        private System.ComponentModel.EventHandlerList _events;
        private GridBehaviorEvents.RegisterScriptsHandler _registerScripts;
        private bool? _enableEmptyRowIslands = null;

        // these constant represents a specific module's custom event ids
        internal static readonly object EventColumnMovedID = new object();
        internal static readonly object EventColumnResizedID = new object();
        internal static readonly object EventRowUpdatingID = new object();
        internal static readonly object EventRowUpdatedID = new object();
        internal static readonly object EventRowDeletingID = new object();
        internal static readonly object EventRowDeletedID = new object();
        internal static readonly object EventRowAddingID = new object();
        internal static readonly object EventRowAddedID = new object();
        internal static readonly object EventCalculateCustomSummaryID = new object();
        internal static readonly object EventCalculateSummaryID = new object();
        internal static readonly object EventSummaryCalculatedID = new object();
        internal static readonly object EventDataFilteringID = new object();
        internal static readonly object EventDataFilteredID = new object();
        internal static readonly object EventPageChangedID = new object();
        internal static readonly object EventColumnSortedID = new object();

        #region ColumnMoved event

        /// <summary>
        ///     Occurs when a column is moved to a new location in the grid.
        /// </summary>
        /// <remarks>
        ///     The event is fired following completion of the ColumnMoving behavior. If unchecked, no
        ///     additional processing occurs.
        /// </remarks>
        [LocalizedDescription("LD_WDG_E_ColumnMoved")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(ColumnMoving))]
        [DisplayName("ColumnMoving.ColumnMoved")]
        public event ColumnMovedEventHandler ColumnMoved
        {
            add
            {
                // Handlers are stored under the ID in this band's BehaviorEvents, not in a field.
                BehaviorEvents.AddHandler(EventColumnMovedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventColumnMovedID, value);
            }
        }

        #endregion //ColumnMoved

        #region ColumnResized


        /// <summary>
        ///     Occurs when a column has been resized.
        /// </summary>
        /// <remarks>
        ///     The event is fired following completion of the ColumnResizing behavior. If unchecked, no
        ///     additional processing occurs.
        /// </remarks>
        [LocalizedDescription("LD_WDG_E_ColumnResized")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(ColumnResizing))]
        [DisplayName("ColumnResizing.ColumnResized")]
        public event ColumnResizedEventHandler ColumnResized
        {
            add
            {
                BehaviorEvents.AddHandler(EventColumnResizedID, value);
            }

            remove
            {
                BehaviorEvents.RemoveHandler(EventColumnResizedID, value);
            }
        }

        #endregion //ColumnResized

        #region RowUpdate

        /// <summary>
        ///     Occurs before a row is updated.
        /// </summary>
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdating")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdating")]
        public event RowUpdatingHandler RowUpdating
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowUpdatingID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventRowUpdatingID, value);
            }
        }

        /// <summary>
        ///     Occurs after a row has been updated.
        /// </summary>
        [LocalizedDescription("LD_WDG_Updating_E_RowUpdated")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowUpdated")]
        public event RowUpdatedHandler RowUpdated
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowUpdatedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventRowUpdatedID, value);
            }
        }

        #endregion

        #region RowDelete

        /// <summary> 
        ///     Occurs before a deleting row is deleted.
        /// </summary>
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowsDeleting")]
        public event RowDeletingHandler RowsDeleting
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowDeletingID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventRowDeletingID, value);
            }
        }

        /// <summary>
        ///     Occurs after the deleting row is removed from the data source
        /// </summary>
        [LocalizedDescription("LD_WDG_Deleting_E_RowDeleted")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowDeleted")]
        public event RowDeletedHandler RowDeleted
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowDeletedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventRowDeletedID, value);
            }
        }
        #endregion

        #region RowAdd

        /// <summary>
        ///     Occurs before new row is added
        /// </summary>
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdding")]
        public event RowAddingHandler RowAdding
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowAddingID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventRowAddingID, value);
            }
        }

        /// <summary>
        ///     Occurs after the new row is added to the data source
        /// </summary>
        [LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(EditingCore))]
        [DisplayName("EditingCore.RowAdded")]
        public event RowAddedHandler RowAdded
        {
            add
            {
                BehaviorEvents.AddHandler(EventRowAddedID, value);
            }
            remove
            {

                BehaviorEvents.RemoveHandler(EventRowAddedID, value);
            }
        }

        #endregion

        #region CalculateCustomSummary

        /// <summary>
        /// This event is raised within the Row_DataBound event for Header and Item rows.
        /// This allows any handler to completely control all summary calculation within the behavior.
        /// </summary>
        /// <remarks>
        ///     If using the event after the grid has been databound (and therefore the internal rows collection is created), 
        ///     then it is necessary to reset the summary indices of fields on which summaries are defined.
        ///     
        ///     If this event is not handled (or if handled with the EventArgs.isBehaviorsEventsHandled property set 
        ///     to false), then the standard calculations will be performed.
        /// </remarks>
        [LocalizedDescription("LD_E_CalculateCustomSummary")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(SummaryRow))]
        [DisplayName("SummaryRow.CalculateCustomSummary")]
        public event CalculateCustomSummaryHandler CalculateCustomSummary
        {
            add
            {
                BehaviorEvents.AddHandler(EventCalculateCustomSummaryID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventCalculateCustomSummaryID, value);
            }
        }

        /// <summary>
        /// The event is called before any calculations are performed.  
        /// Can be used to override summary calculations.
        /// </summary>
        [LocalizedDescription("LD_E_CalculateSummary")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(SummaryRow))]
        [DisplayName("SummaryRow.CalculateSummary")]
        public event CalculateCustomSummaryHandler CalculateSummary
        {
            add
            {
                BehaviorEvents.AddHandler(EventCalculateSummaryID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventCalculateSummaryID, value);
            }
        }

        /// <summary>
        /// The event is called after standard calculations are performed
        /// </summary>
        [LocalizedDescription("LD_E_SummaryCalculated")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(SummaryRow))]
        [DisplayName("SummaryRow.SummaryCalculated")]
        public event SummaryCalculatedHandler SummaryCalculated
        {
            add
            {
                BehaviorEvents.AddHandler(EventSummaryCalculatedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventSummaryCalculatedID, value);
            }
        }

        #endregion

        #region OnFiltering

        [LocalizedDescription("LD_E_DataFiltering")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(Filtering))]
        [DisplayName("Filtering.DataFiltering")]
        public event DataFilteringHandler DataFiltering
        {
            add
            {
                BehaviorEvents.AddHandler(EventDataFilteringID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventDataFilteringID, value);
            }
        }

        [LocalizedDescription("LD_E_DataFiltered")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(Filtering))]
        [DisplayName("Filtering.DataFiltered")]
        public event DataFilteredHandler DataFiltered
        {
            add
            {
                BehaviorEvents.AddHandler(EventDataFilteredID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventDataFilteredID, value);
            }
        }

        #endregion //OnFiltering

        #region OnPageIndexChanged

        /// <summary>
        ///     Occurs when the new page is selected in the WebDataGrid.
        /// </summary>
        [LocalizedDescription("LD_WDG_E_PageIndexChanged")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(Paging))]
        [DisplayName("Paging.PageIndexChanged")]
        public event PageIndexChangedHandler PageIndexChanged
        {
            add
            {
                BehaviorEvents.AddHandler(EventPageChangedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventPageChangedID, value);
            }
        }

        #endregion //OnPageIndexChanged

        #region ColumnSorted

        /// <summary>
        ///     Occurs after a column has been sorted.
        /// </summary>
        [LocalizedDescription("LD_WDG_E_ColumnSorted")]
        [LocalizedCategory("LC_Behavior")]
        [GridBehavior(typeof(Sorting))]
        [DisplayName("Sorting.ColumnSorted")]
        public event ColumnSortedHandler ColumnSorted
        {
            add
            {
                BehaviorEvents.AddHandler(EventColumnSortedID, value);
            }
            remove
            {
                BehaviorEvents.RemoveHandler(EventColumnSortedID, value);
            }
        }

        #endregion //ColumnSorted

        internal WebHierarchicalDataGrid Owner
        {
            get
            {
                return OwnerInternal;
            }
        }

        private WebHierarchicalDataGrid OwnerInternal
        {
            get
            {
                // Owner is resolved lazily from the collection's ControlMain and cached; it stays
                // null while the band is not in a collection or the collection has no hierarchical
                // grid.
                if (_owner == null && _ownerCollection != null)
                {
                    _owner = _ownerCollection.ControlMain as WebHierarchicalDataGrid;
                }
                return _owner;
            }
            set
            {
                // Behavior buttons are rebuilt only when the owner goes from null to set. Buttons
                // created earlier were built with a stand-alone RunBot and no owner defaults, so
                // they must be rebuilt against the owner's RunBot.
                bool needBehaviorReInit = false;
                if (_owner == null && value != null)
                {
                    needBehaviorReInit = true;
                }
                _owner = value;

                if (needBehaviorReInit)
                {
                    // if behaviors are initialized after Owner, we need to reinit the Owner reference
                    if (_bands != null && (this.Bands.ControlMain == null))
                    {
                        this.Bands.ControlMain = Owner;
                    }
                    this.ReInitializeBehaviorButtons();
                }
            }
        }

        /// <summary>
        /// Only buttons that already exist are rebuilt; unused buttons stay lazy. Any serialized
        /// URLs and alt text carry over into the new instance.
        /// </summary>
        internal void ReInitializeBehaviorButtons()
        {
            if (_expandButton != null)
                this.InitializeExpandButton();
            if (_collapseButton != null)
                this.InitializeCollapseButton();
            if (this.GroupingSettings.HasRemoveButton)
                this.GroupingSettings.InitializeRemoveButton();
        }

        #region Properties

        #region Data Binding and Self-referencing
        /// <summary>
        /// [Optional] When present, identifies which data key fields in the data source identify a unique record.
        /// </summary>		
        [LocalizedDescription("LD_WHDG_P_Key")]// = 'Links a row in a band to child bands that are shown or loaded on demand'
        [LocalizedCategory("LC_Data")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
                return GetValue<string>(KEY_KEY, string.Empty);
            }
            set
            {
                SetValue(KEY_KEY, value);
            }
        }

        /// <summary>
        ///     Specifies a table within a dataset data source to use when generating the WebDataGrid.
        /// </summary>
        /// <remarks>
        ///     For <see cref="Band"/> objects that represent a set of data source fields (in a collection).
        /// </remarks>
        [LocalizedDescription("LD_HDBCM_P_DataMember")]
        [LocalizedCategory("LC_Data")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                return GetValue<string>(DATA_MEMBER_KEY, string.Empty);
            }
            set
            {
                SetValue(DATA_MEMBER_KEY, value);
            }
        }

        /// <summary>
        /// 	Identifies which data key field in the record identifies a unique record.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_DataKeyFields")]
        [LocalizedCategory("LC_Data")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.BandSchemaDropDownUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataKeyFields
        {
            get
            {
                return GetValue<string>(DATA_KEY_FIELDS_KEY, string.Empty);
            }
            set
            {
                SetValue(DATA_KEY_FIELDS_KEY, value);
            }
        }

        /// <summary>
        /// Gets/sets whether the band is self-referencing.
        /// </summary>
        [LocalizedDescription("LD_WHDG_P_IsSelfReference")]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(false)]
        public virtual bool IsSelfReference
        {
            get
            {
                return _isSelfReference;
            }
            set
            {
                _isSelfReference = value;
            }
        }

        #endregion //Data Binding and Self-referencing

        #region Collections
        /// <summary>
        ///     Gets/sets a value that determines if the columns for the WebDataGrid are generated in 
        ///     columns based on the dataSource.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_AutoGenerateColumns")]
        [LocalizedCategory("LC_Data")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public virtual bool AutoGenerateColumns
        {
            get
            {
                return GetValue<bool>(AUTOGENERATECOLUMNS_KEY, true);
            }
            set
            {
                SetValue(AUTOGENERATECOLUMNS_KEY, value);
            }
        }

        /// <summary>
        ///     returns a reference to BandCollection of the root WebDataGrid
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BandCollection OwnerCollection
        {
            get
            {
                return _ownerCollection;
            }
        }

        /// <summary>
        ///     returns a reference to BandCollection that this band contains
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public BandCollection Bands
        {
            get
            {
                if (_bands == null)
                {
                    _bands = new BandCollection();
                    _bands.InitializeReferences(Owner, this);
                    // A collection created after tracking starts begins tracking at once, so
                    // changes made to it are saved.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_bands).TrackViewState();
                    }
                }
                return _bands;
            }
        }

        /// <summary>
        ///     returns true if this grid has a non empty Bands collection
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBands
        {
            get
            {
                // True once the collection has been created, even if it is empty; this does not
                // mean the band has child bands.
                return ! ( _bands == null );
            }
        }
        #endregion //Collections

        #region Images


        ///<summary> 
        ///Gets/sets a reference to the expand GridBehaviorsImageButton.
        ///</summary>
        [LocalizedDescription("LD_WHDG_P_ExpandButton")]
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public GridBehaviorsImageButton ExpandButton
        {
            get
            {
                if (_expandButton == null)
                    InitializeExpandButton();

                return _expandButton;
            }
        }

        /// <summary>
        /// Without an owner a placeholder button is made with its own RunBot. With an owner, the
        /// values to keep come first from an existing button on this band (restored from markup),
        /// otherwise from the owner's button.
        /// </summary>
        private void InitializeExpandButton()
        {
            if (Owner == null)
            {
                _expandButton = new GridBehaviorsImageButton(new RunBot(Owner), "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
            }
            else
            {
                GridBehaviorsImageButton tmp = new GridBehaviorsImageButton(this.Owner.RunBot, "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
                // This branch copies the settings of the earlier button into the new one, so
                // values set before the owner was attached are kept.
                if (_expandButton != null)
                {
                    // we are here thru the serialization, setup from the serialized properties
                    tmp.AltText = _expandButton.AltText;
                    tmp.ImageUrl = _expandButton.ImageUrl;
                    tmp.HoverImageUrl = _expandButton.HoverImageUrl;
                    tmp.PressedImageUrl = _expandButton.PressedImageUrl;
                }
                else if (Owner.HasExpandButton)
                {
                    tmp.AltText = Owner.ExpandButton.AltText;
                    tmp.ImageUrl = Owner.ExpandButton.ImageUrl;
                    tmp.HoverImageUrl = Owner.ExpandButton.HoverImageUrl;
                    tmp.PressedImageUrl = Owner.ExpandButton.PressedImageUrl;
                }
                // the property was set before the owner, and so the behavior was properly initialized; 
                // set it back if needed
                // else we are here cos someone accesed the expand button thru the get method;
                // there is no serialized object; just initialize

                _expandButton = tmp;
            }
            // Runs on both paths, so a button always has default images.
            _expandButton.SetupDefaultImages("ighg_Expand.gif", "ighg_ExpandHover.gif", "ighg_ExpandPressed.gif");
        }

        ///<summary> 
        ///Gets/sets a reference to the collapse GridBehaviorsImageButton.
        ///</summary>
        [LocalizedDescription("LD_WHDG_P_CollapseButton")]// = 'Image-button collapse behavior'
        [LocalizedCategory("LC_Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public GridBehaviorsImageButton CollapseButton
        {
            get
            {
                if (_collapseButton == null)
                    InitializeCollapseButton();

                return _collapseButton;
            }
        }
        /// <summary>
        /// Same rules as InitializeExpandButton: an existing button's settings win over the owner's
        /// collapse button, and default images are always applied.
        /// </summary>
        private void InitializeCollapseButton()
        {
            if (Owner == null)
            {
                _collapseButton = new GridBehaviorsImageButton(new RunBot(Owner), "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
            }
            else
            {
                GridBehaviorsImageButton tmp = new GridBehaviorsImageButton(this.Owner.RunBot, "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
                if (_collapseButton != null)
                {
                    // we are here thru the serialization, setup from the serialized properties
                    tmp.AltText = _collapseButton.AltText;
                    tmp.ImageUrl = _collapseButton.ImageUrl;
                    tmp.HoverImageUrl = _collapseButton.HoverImageUrl;
                    tmp.PressedImageUrl = _collapseButton.PressedImageUrl;
                }
                else if (Owner.HasCollapseButton)
                {
                    tmp.AltText = Owner.CollapseButton.AltText;
                    tmp.ImageUrl = Owner.CollapseButton.ImageUrl;
                    tmp.HoverImageUrl = Owner.CollapseButton.HoverImageUrl;
                    tmp.PressedImageUrl = Owner.CollapseButton.PressedImageUrl;
                }
                // the property was set before the owner, and so the behavior was properly initialized; 
                // set it back if needed
                // else we are here cos someone accesed the collapse button thru the get method;
                // there is no serialized object; just initialize

                _collapseButton = tmp;
            }
            // Runs on both paths, so a button always has default images.
            _collapseButton.SetupDefaultImages("ighg_Collapse.gif", "ighg_CollapseHover.gif", "ighg_CollapsePressed.gif");
        }

        #endregion //Images

        /// <summary>
        ///     update settings specific to grouping support on the UI - specifically sort buttons and remove button
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GroupingSettings GroupingSettings
        {
            get
            {
                if (_groupingSettings == null)
                {
                    _groupingSettings = new GroupingSettings(this);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_groupingSettings).TrackViewState();
                    }
                }
                return _groupingSettings;
            }
        }

        #region Appearance : CssClass
        /// <summary>
        ///     Gets/sets the CSS class applied to the alternate item row of the WebDataGrid.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_AltItemCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string AltItemCssClass
        {
            get
            {
                // This and the CSS, spacing, header and footer getters below inherit the owner
                // grid's value until a value is set on this band; without an owner they fall back
                // to the stored default.
                if (HasValue(ALT_ITEM_CSS_KEY) == false && null != Owner)
                    return Owner.AltItemCssClass;

                return GetValue<string>(ALT_ITEM_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(ALT_ITEM_CSS_KEY, value);
            }
        }

        ///<summary> 
        /// CSS class applied to the footer row of the WebDataGrid. 
        ///</summary>	
        [LocalizedDescription("LD_WDG_P_FooterCssClass")]// = 'CSS class applied to the footer row of the grid'
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string FooterCaptionCssClass
        {
            get
            {
                if (HasValue(FOOTER_CAPTION_CSS_KEY) == false && null != Owner)
                    return Owner.FooterCaptionCssClass;

                return GetValue<string>(FOOTER_CAPTION_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(FOOTER_CAPTION_CSS_KEY, value);
            }
        }

        ///<summary> 
        /// CSS class applied to the header row of the WebDataGrid. 
        ///</summary>	
        [LocalizedDescription("LD_WDG_P_HeaderCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string HeaderCaptionCssClass
        {
            get
            {
                if (HasValue(HEADER_CAPTION_CSS_KEY) == false && null != Owner)
                    return Owner.HeaderCaptionCssClass;

                return GetValue<string>(HEADER_CAPTION_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(HEADER_CAPTION_CSS_KEY, value);
            }
        }

        /// <summary>
        ///     Gets/sets the CSS class applied to all item rows of the WebDataGrid.
        /// </summary>
        [LocalizedDescription("LD_WDG_P_ItemCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string ItemCssClass
        {
            get
            {
                if (HasValue(ITEM_CSS_KEY) == false && null != Owner)
                    return Owner.ItemCssClass;

                return GetValue<string>(ITEM_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(ITEM_CSS_KEY, value);
            }
        }

        ///<summary> 
        /// CSS class applied to the expandable area of the WebDataGrid. 
        ///</summary>	
        [LocalizedDescription("LD_WHDG_P_ExpandableAreaCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string ExpandableAreaCssClass
        {
            get
            {
                if (HasValue(EXPANDABLE_AREA_CSS_KEY) == false && null != Owner)
                    return Owner.ExpandableAreaCssClass;

                return GetValue<string>(EXPANDABLE_AREA_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(EXPANDABLE_AREA_CSS_KEY, value);
            }
        }

        ///<summary> 
        /// CSS class applied to the expansion column of the WebDataGrid. 
        ///</summary>	
        [LocalizedDescription("LD_WHDG_P_ExpansionColumnCss")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string ExpansionColumnCss
        {
            get
            {
                if (HasValue(EXPANSION_COLUMN_CSS_KEY) == false && null != Owner)
                    return Owner.ExpansionColumnCss;

                return GetValue<string>(EXPANSION_COLUMN_CSS_KEY, string.Empty);
            }
            set
            {
                SetValue(EXPANSION_COLUMN_CSS_KEY, value);
            }
        }

        #endregion //Appearance : CssClass

        #region Appearance : Unit
        /// <summary>
        /// Gets/sets the pixels between the cell borders.  
        /// Applied to HTML TABLE attribute.
        /// </summary>	
        [LocalizedDescription("LD_WDG_P_CellSpacing")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(0)]
        public int CellSpacing
        {
            get
            {
                if (HasValue(CELL_SPACING_KEY) == false && null != Owner)
                    return Owner.CellSpacing;

                return GetValue<int>(CELL_SPACING_KEY, 0);
            }
            set
            {
                SetValue(CELL_SPACING_KEY, value);
            }
        }

        /// <summary>
        ///     Determines if the footer row of the WebDataGrid is visible
        /// </summary>
        [LocalizedDescription("LD_Band_P_ShowFooter")]
        [LocalizedCategory("LC_Layout")]
            [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool ShowFooter
        {
            get
            {
                if (!HasValue(SHOW_FOOTER_KEY) && null != Owner)
                    return Owner.ShowFooter;

                return GetValue<bool>(SHOW_FOOTER_KEY, false);
            }
            set
            {
                SetValue(SHOW_FOOTER_KEY, value);
                // Tell the grid's behaviors about the change so they can adjust the footer;
                // skipped while no owner is attached.
                if (Owner != null)
                {
                    Owner.BehaviorEvents.OnShowFooterChanged(this);
                }
            }
        }

        /// <summary>
        /// 	Determines if the header row of the WebDataGrid is visible.
        /// </summary>		
        [LocalizedDescription("LD_Band_P_ShowHeader")]
        [LocalizedCategory("LC_Layout")]
            [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool ShowHeader
        {
            get
            {
                if (!HasValue(SHOW_HEADER_KEY) && null != Owner)
                    return Owner.ShowHeader;

                return GetValue<bool>(SHOW_HEADER_KEY, true);

            }
            set
            {
                SetValue(SHOW_HEADER_KEY, value);
                // Tell the grid's behaviors about the change so they can adjust the header;
                // skipped while no owner is attached.
                if (Owner != null)
                {
                    Owner.BehaviorEvents.OnShowHeaderChanged(this);
                }
            }
        }

        /// <summary>
        ///     Gets/sets the height of the WebDataGrid.
        /// </summary>
        [LocalizedDescription("LD_Band_P_Height")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Height
        {
            get
            {
                return GetValue<Unit>(HEIGHT_KEY, Unit.Empty);
            }
            set
            {
                SetValue(HEIGHT_KEY, value);
            }
        }


        /// <summary>
        ///     Gets/sets the length of the table expansion column, to which the CSS class specified by ExpansionColumnCss is applied.
        /// </summary>	
        [LocalizedDescription("LD_Band_P_Width")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Width
        {
            get
            {
                return GetValue<Unit>(WIDTH_KEY, Unit.Empty);
            }
            set
            {
                SetValue(WIDTH_KEY, value);
            }
        }

        /// <summary>
        /// Gets/sets the default column width in a band
        /// </summary>
        /// 
        [LocalizedDescription("LD_WDG_P_DefaultColumnWidth")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit DefaultColumnWidth
        {
            get
            {
                if (!this.HasValue(DEFAULT_COLUMN_WIDTH_KEY))
                    return Unit.Empty;
                else
                {
                    // The HasValue check above means an unset width stays Unit.Empty instead of a
                    // stored default.
                    return GetValue<Unit>(DEFAULT_COLUMN_WIDTH_KEY, Unit.Empty);
                }
            }
            set
            {
                // Negative widths are rejected. Zero and Unit.Empty (value 0) are accepted.
                if (value.Value < 0)
                {
                    throw new System.Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));

                }
                else
                    SetValue(DEFAULT_COLUMN_WIDTH_KEY, value);
            }
        }

        #endregion //Appearance : Unit

        #region Grid fields

        /// <summary>
        ///     Returns a collection referenece of the fields that will be bound to the data source.        
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasColumns
        {
            get
            {
                // True once the collection has been created, even if it is empty.
                return !(_columnsCollection == null);
            }
        }

        /// <summary>
        ///     Controls, whether the designer is allowed to serialize columns collection
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeColumns()
        {
            return true;
        }

        /// <summary>
        ///     Returns a reference to a collection of fields that are bound to items in the user interface
        /// </summary>
        [LocalizedDescription("LD_WDG_P_Columns")]
        [LocalizedCategory("LC_Layout")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [MergableProperty(false)]
        [Editor("Infragistics.Web.UI.Design.BandColumnsTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public GridFieldCollection Columns
        {
            get
            {
                if (_columnsCollection == null)
                {
                    _columnsCollection = new GridFieldCollection();
                    _columnsCollection.Band = this;

                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_columnsCollection).TrackViewState();
                    }
                }
                return _columnsCollection;
            }
        }

        #endregion //Grid fields

        #region Behaviors

        /// <summary> 
        /// 	Gets/sets a reference to the behaviors collection.
        /// </summary>
        [LocalizedDescription("LD_P_Behaviors")]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
        [Editor("Infragistics.Web.UI.Design.BandBehaviorsTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        [MergableProperty(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public Behaviors Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new BandBehaviors();
                    _behaviors.Owner = this;
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_behaviors).TrackViewState();
                    }
                }
                return _behaviors;
            }
        }

        /// <summary>
        ///     returns true if this grid has a non empty Behaviors collection
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BandHasBehaviors
        {
            get
            {
                // True once the collection has been created, even if it is empty.
                return !(_behaviors == null);
            }
        }

        #endregion //Behaviors


        #region AutoPostBackFlags

        /// <summary>
        /// Determines whether the designer should serialize a value to 
        /// markup basing on the AutoPostBackFlags properties.
        /// </summary>
        /// <returns>true if the designer should serialize a value, or false - otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            // Markup is written only for flags that exist and are not empty.
            return _autoPostBackFlags != null && _autoPostBackFlags.IsEmpty == false;
        }

        /// <summary>
        ///     Gets/sets a reference to an object that defines which behavior features cause a postback.
        /// </summary>	
        [LocalizedDescription("LD_P_ColumnResizingAutoPostBackFlags")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [NotifyParentProperty(true)]
        public DataGridAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (_autoPostBackFlags == null)
                {
                    // The tracking state is passed in when the flags are created; TrackViewState
                    // does not start tracking on them later.
                    _autoPostBackFlags = new DataGridAutoPostBackFlags(this.IsTrackingViewState);
                }
                return _autoPostBackFlags;
            }
        }

        #endregion //AutoPostBackFlags

        #endregion //Properties

        /// <summary>
        /// All behavior events share one lazily created list, keyed by the static ID objects.
        /// </summary>
        internal EventHandlerList BehaviorEvents
        {
            get
            {
                if (_events == null)
                {
                    _events = new EventHandlerList();
                }

                return _events;
            }
        }

        #region IBand member

        IList IBand.OwnerCollection
        {
            get
            {
                return this._ownerCollection;
            }
        }

        string IBand.BandIndexAddress
        {
            get
            {
                // Builds a path of indices from the root, joined by underscores. Example: the
                // second child of the first child of the root is "<root address>_0_1". It needs
                // the band to be in a collection.
                return ((IBand)OwnerCollection.Owner).BandIndexAddress + "_" + Index;
            }
        }


        /// <summary>
        ///     returns the EnableEmptyRowIslandsInternal property.  
        /// </summary>
        internal bool? EnableEmptyRowIslandsInternal
        {
            get
            {
                return _enableEmptyRowIslands;
            }
        }

        bool IBand.EnableEmptyRowIslands
        {
            get
            {
                if (this.AutoGenerateColumns && Columns.Count == 0)
                {
                    return false;
                }
                if (!_enableEmptyRowIslands.HasValue)
                {
                    // This uses the _owner field, not Owner, so it needs the owner already
                    // resolved or set through the collection.
                    this._owner.ResolveEnableEmptyRowIslands(this);
                }

                return _enableEmptyRowIslands != null && _enableEmptyRowIslands.Value;
            }
            set
            {
                _enableEmptyRowIslands = value;
            }
        }

        /// <summary>
        /// True if any direct child band enables empty row islands, or if this band is
        /// self-referencing and enables them itself.
        /// </summary>
        bool IBand.HasEmptyRowIslandBands
        {
            get
            {
                var band = this;

                foreach (IBand childband in band.Bands)
                {
                    if (childband.EnableEmptyRowIslands)
                    {
                        return true;
                    }
                }

                if (IsSelfReference && (band as IBand).EnableEmptyRowIslands)
                {
                    return true;
                }
                return false;
            }
        }

        void IBand.OnLoad()
        {
            this.OnLoad();
        }

        void IBand.OnUnLoad()
        {
            this.OnUnload();
        }

        #endregion

        #region ICollectionObject member

        /// <summary>
        /// return the name of the band type
        /// </summary>
        /// <returns></returns>
        public string GetObjectType()
        {
            return GetType().Name;
        }

        /// <summary>
        ///     Indicates that this object was removed from the collection
        /// </summary>
        /// <param name="owner"></param>
        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            _ownerCollection = null;
        }

        /// <summary>
        ///     Indicates that this object was added to the collection
        /// </summary>
        /// <param name="owner"></param>
        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            _ownerCollection = owner as BandCollection;
            // This assumes the owner argument is a BandCollection; anything else leaves
            // _ownerCollection null and the next line throws.
            OwnerInternal = _ownerCollection.ControlMain as WebHierarchicalDataGrid;
        }

        /// <summary>
        ///     Used to mark all properties values in this object as dirty
        /// </summary>
        void ICollectionObject.SetDirty()
        {
            // Marks every stored key dirty, so the whole band state is saved again after a
            // collection change.
            ICollection keys = ViewState.Keys;

            foreach (string key in keys)
                ViewState.SetItemDirty(key, true);
        }

        /// <summary>
        ///     Gets the index of this object within its containing collection.
        /// </summary>
        /// <remarks>
        ///     <para class="note">
        ///         <b>Note</b> it is expected that this object is contained by a collection.
        ///         If the object is not contained by a collection this property will return -1.
        ///     </para>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get
            {
                // A band outside any collection reports -1.
                if (OwnerCollection == null)
                {
                    return -1;
                }
                return OwnerCollection.IndexOf(this);
            }
        }

        #endregion //ICollectionObject member

        #region State management

        /// <summary>
        /// Saves the current view state of the Column and its subobjects
        /// </summary>
        protected override object SaveViewState()
        {
            // Slot order is fixed: base state, columns, expand button, collapse button, child
            // bands, behaviors, grouping settings, post-back flags. LoadViewState reads by
            // position, so a reordered, added or removed slot must be matched there or state lands
            // on the wrong object.
            return new ArrayList()
            {
                base.SaveViewState(),

                _columnsCollection != null ? 
                    ((IStateManager)Columns).SaveViewState() : null,

                _expandButton != null ? 
                    ((IStateManager)ExpandButton).SaveViewState() : null,

                _collapseButton != null ? 
                    ((IStateManager)CollapseButton).SaveViewState() : null,

                _bands != null ? 
                    ((IStateManager)Bands).SaveViewState() : null,

                _behaviors != null ? 
                    ((IStateManager)this.Behaviors).SaveViewState() : null,

                _groupingSettings != null ? 
                    ((IStateManager)this.GroupingSettings).SaveViewState() : null,

                _autoPostBackFlags != null ? 
                    ((IStateManager)AutoPostBackFlags).SaveViewState() : null
            };
        }

        /// <summary>
        ///     Restores the saved view state of the Column and its subobjects
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            // The cast assumes the array from SaveViewState; other state shapes throw. A list
            // shorter than eight entries throws on the index reads.
            ArrayList list = (ArrayList)savedState;
            base.LoadViewState(list[0]);

            // Touching Columns, ExpandButton, Bands and the rest here creates the object lazily,
            // so each is built only when saved state exists for it.
            if (list[1] != null)
            {
                ((IStateManager)Columns).LoadViewState(list[1]);
            }
            if (list[2] != null)
            {
                ((IStateManager)ExpandButton).LoadViewState(list[2]);
            }
            if (list[3] != null)
            {
                ((IStateManager)CollapseButton).LoadViewState(list[3]);
            }
            if (list[4] != null)
            {
                ((IStateManager)Bands).LoadViewState(list[4]);
            }
            if (list[5] != null)
            {
                ((IStateManager)this.Behaviors).LoadViewState(list[5]);
            }
            if (list[6] != null)
            {
                ((IStateManager)this.GroupingSettings).LoadViewState(list[6]);
            }
            if (list[7] != null)
            {
                ((IStateManager)AutoPostBackFlags).LoadViewState(list[7]);
            }
        }

        /// <summary>
        ///     Notifies that we should track viewstate changes
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Child objects created after this point start tracking on their own in their lazy
            // getters; only the ones that already exist are started here.
            if (((IStateManager)this).IsTrackingViewState)
            {
                if (_columnsCollection != null)
                {
                    ((IStateManager)_columnsCollection).TrackViewState();
                }
                if (_expandButton != null)
                {
                    ((IStateManager)_expandButton).TrackViewState();
                }
                if (_collapseButton != null)
                {
                    ((IStateManager)_collapseButton).TrackViewState();
                }
                if (_bands != null)
                {
                    ((IStateManager)_bands).TrackViewState();
                }
                if (_behaviors != null)
                {
                    ((IStateManager)_behaviors).TrackViewState();
                }
                if (_groupingSettings != null)
                {
                    ((IStateManager)_groupingSettings).TrackViewState();
                }
            }
        }

        #endregion //State management

        #region OnLoad / OnUnload method

        /// <summary>
        ///     Initializes this Column with the appropriate JavaScript properties and values
        /// </summary>
        protected internal virtual void OnLoad()
        {
            // Register for script references only once per load, and only when the owner requests
            // an initial data bind. The stored handler lets OnUnload detach the same delegate.
            if (null != Owner && Owner.InitialDataBindDepth >= 0 && _registerScripts == null)
            {
                _registerScripts = new GridBehaviorEvents.RegisterScriptsHandler( this.BehaviorEvents_RegisterScripts );
                Owner.GridView.BehaviorEvents.RegisterScripts += _registerScripts;
            }
        }

        private void BehaviorEvents_RegisterScripts(object sender, RegisterScriptsEventArgs e)
        {
            // Every behavior of this band adds its script references to the shared list the grid
            // collects.
            foreach (IGridBehavior behavior in this.Behaviors)
	{
	    	behavior.RegisterScripts( e.ScriptReferences );
	}
        }

        /// <summary>
        ///     Called when the owner is detaching from its parent container
        /// </summary>
        protected internal virtual void OnUnload()
        {
            // Detach only if OnLoad attached; clearing the field lets a later OnLoad register
            // again.
            if (_registerScripts != null)
            {
                Owner.GridView.BehaviorEvents.RegisterScripts -= _registerScripts;

                _registerScripts = null;
            }
            // This always runs, even if no handler was attached; reading Behaviors creates an
            // empty collection if none exists.
            Behaviors.UnloadBehaviors();
        }

        #endregion //OnLoad / OnUnload method

        #region Client state save/load

        /// <summary>
        /// Allows serializing custom json javascript state on the client
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Data member, key and index address go to the client only. The index address needs an
            // owner collection.
            this.WriteClientOnlyProperty("dataMem", this.DataMember);
            this.WriteClientOnlyProperty("key", this.Key);
            this.WriteClientOnlyProperty("idxAdr", ((IBand)this).BandIndexAddress);

            base.SaveClientProperties();
        }

        /// <summary>
        ///     adds the GroupingSettings object of its child bands.
        /// </summary>
        /// <param name="propertyObjectList"></param>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // save the base first - the base will add all the cached objects recursively
            base.SaveClientObjects(propertyObjectList);

            // Grouping settings must come first, right after the base objects, then child bands in
            // collection order; LoadClientObjects depends on this exact order.
            propertyObjectList.Add(this.GroupingSettings);

            // Child bands are added recursively as client objects, so each nested band writes its
            // own grouping settings and children.
            foreach (Band childBand in this.Bands)
            {
                propertyObjectList.Add(childBand);
            }
        }

        /// <summary>
        ///     sets the LoadClientState on the GroupingSettings object and its child bands Band object.
        /// </summary>
        /// <param name="objects"></param>
        /// <returns></returns>
        protected override int LoadClientObjects(object[] objects)
        {
            // Client objects are consumed in the same order SaveClientObjects added them: base
            // objects, then grouping settings, then one entry per child band. The returned index
            // is where the caller continues.
            int index = base.LoadClientObjects(objects);

            ((IClientState)GroupingSettings).LoadClientState(objects[index] as object[]);
            index++;

            // This assumes the client array holds one entry per current child band, in Bands
            // order; a different band count on the server shifts or overruns the read.
            for (int i = 0; i < Bands.Count; i++)
            {
                ((IClientState)Bands[i]).LoadClientState(objects[index + i] as object[]);
            }

            // Example: if the base consumed 3 entries and there are 2 child bands, grouping
            // settings is read at 3, bands at 4 and 5, and 6 is returned.
            return index + Bands.Count;
        }

        #endregion //Client state save/load
    }
}
