/*
 * Server-side filtering for a data grid: it keeps a collection of column filters, joins their
 * database conditions into one row-filter expression, and hands that expression to the grid's data
 * view each time the grid binds. OnLoad creates two filter-row records (one for the header, one
 * for the footer), subscribes handlers to the grid's behavior events and patches the cell style
 * roles; OnUnload detaches them again. Client callbacks arrive in OnAction, which adds, removes or
 * clears filters and then calls ApplyFilter to rebuild the expression, rebind and raise
 * DataFiltering and DataFiltered. During rendering, PreRender fills XML attributes on the
 * displayed filter row, the XSL writers turn those attributes into a row of filter buttons and
 * values, and AfterGridRender appends hidden rule dropdown lists. Filters, the expression and
 * settings survive postbacks through view state and the client-state load and save overrides.
 */
using System;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Filtering is a class which implements the Ignite UI for ASP.NET Data Grid filtering behavior and defines public properties and methods.
    /// </summary>
    [LocalizedDisplayName("BHVR_Filtering")]
    [LocalizedDescription("BHVRD_Filtering")]
	public class Filtering : EditableBehaviorBase
         , IScrollbarIntersection
         , IClearBehaviorColumnInfo  
         , IFiltering
         , IBehaviorInterface
         , IInheritableBehavior
         , IHierarchicalBehavior
    {
		#region FilteringKeys
		/// <summary>
		/// String keys name the view-state entries that the properties below read and write through
		/// GetValue and SetValue. Clone and CopyTo write three of these keys straight into
		/// ViewState, so renaming a key here changes both paths at once.
		/// </summary>
		private const string FILTERINGCSSCLASS = "P0";
		private const string FILTERAPPLIED = "P1";
		private const string FILTERROWALIGNMENT = "P2";
		private const string EXPRESSION = "P3";
		private const string FILTERRULEDROPDOWNCSSCLASS = "P4";
		private const string FILTERRULEDROPDOWNITEMCSSCLASS = "P5";
		private const string FILTERRULEDROPDOWNSELECTEDITEMCSSCLASS = "P6";
		private const string FILTERBUTTONCSSCLASS = "P7";
		private const string FILTERRULEDROPDOWNHOVERITEMCSSCLASS = "P8";
		private const string ANIMATIONDURATIONMS = "P9";
		private const string ANIMATIONENABLED = "P10";
		private const string ANIMATIONTYPE = "P11";
		private const string FILTERROWSELECTORIMAGECSSCLASS = "P12";
		private const string FILTERROWSELECTORCSSCLASS = "P13";
		private const string OLDEXPRESSION = "P14";
		private const string CASESENSITIVE = "P15";
		/// <summary>
		/// These integer keys go to the integer-keyed overloads of GetValue and SetValue, used only
		/// by Visibility and FilterRuleDropdownZIndex, and are a separate set from the string keys
		/// above.
		/// </summary>
		private const int FILTERVISIBILITY = 1;
		private const int FILTERRULEDROPDOWNZINDEX = 2;
		#endregion //FilteringKeys

        /// <summary>
        /// Returned by the Name override, so it is the name under which the grid knows this
        /// behavior.
        /// </summary>
        internal const string BehaviorName = "Filtering";

        /// <summary>
        /// Every XSL element this class writes is started in this namespace, which is what makes
        /// the XmlTextWriter emit them as xsl: instructions rather than literal output elements.
        /// </summary>
        private const string XslNamespace = "http://www.w3.org/1999/XSL/Transform";

        /// <summary>
        /// Passed with Grid.ItemCssClass to StyleBot.GetStyleClassString in PreRender, so the
        /// grid's item class is appended to the filter row's class attribute.
        /// </summary>
        private const int GRIDITEMCSSCLASSROLE = 5;

        /// <summary>
        /// Backing field for ColumnFilters, created lazily by its getter. OnLoad, Clone and CopyTo
        /// test this field directly so that they do not create an empty collection just by looking
        /// at it.
        /// </summary>
        private ColumnFilters _columnFilters;

        /// <summary>
        /// Two records stand for the filter row: the top one lives in Grid.HeaderXml, the bottom
        /// one in Grid.FooterXml at index 0. Only the one matching Alignment is attached at a time,
        /// and PreRender fills attributes only on that one.
        /// </summary>
        private GridRecord _filterRowTop;
        private GridRecord _filterRowBottom;

        /// <summary>
        /// Keys of filters created from client data during the current request.
        /// SaveClientProperties writes them as "ack" only when the list has been created, so an
        /// untouched request sends nothing.
        /// </summary>
        private List<string> _addedColumnFilterKeys;

        /// <summary>
        /// Each subscribed delegate is kept so the same instance can later be removed with -=;
        /// OnLoad checks these fields to avoid attaching a handler twice.
        /// </summary>
        private GridBehaviorEvents.BeforeFooterXslRenderHandler _gridBeforeFooterRender;
        private GridBehaviorEvents.AfterHeaderXslRenderHandler _gridAfterHeaderRender;
        private GridBehaviorEvents.CreateCustomTemplateHandler _gridCreateCustomTemplates;
        private GridBehaviorEvents.AfterGridRenderHandler _gridAfterRender;
        private GridBehaviorEvents.DataBindingHandler _gridDataBinding;
        private GridBehaviorEvents.DataBoundHandler _gridDataBound;
        private GridBehaviorEvents.DataSourceAssigningHandler _dataSourceAssigningHandler;

        #region Roles and Fields

        // The order of the array declarations must match the order of the roles
        // defined in the roles table.
        private RoleInfo[] _roleInfos;

        /// <summary>
        /// Default contructor
        /// </summary>
        public Filtering()
        {
            // Initialize the roles table. The base roles come first,
            // followed by the filtering roles.
            _roleInfos = new RoleInfo[GetRoleCount()];
            // The array has RoleTable.Count slots. The loop copies the base roles to the same
            // indices, and the sixteen entries below fill the rest, so RoleTable's constants match
            // these slots only when the base defines exactly one role.
            int index = 0;
            for (; index < base.GetRoleCount(); index++)
            {
                _roleInfos[index] = base.GetRoleInfo(index);
            }

            // This first appended entry lands at slot RoleTable.FilteringCssClass (1), so
            // resolving FilteringCssClass gives the FilterRow role. Each next entry takes the next
            // RoleTable constant in turn.
            _roleInfos[index++] = new RoleInfo("FilterRow", -1, null, 100);
            _roleInfos[index++] = new RoleInfo("FilterRowTop", -1, null, 200);
            _roleInfos[index++] = new RoleInfo("FilterRowBottom", -1, null, 200);
            _roleInfos[index++] = new RoleInfo("FilterRuleDropDown", -1, null, 0);
            _roleInfos[index++] = new RoleInfo("FilterRuleDropDownItem", -1, null, 100);
            _roleInfos[index++] = new RoleInfo("FilterRuleDropDownSelectedItem", -1, null, 200);
            _roleInfos[index++] = new RoleInfo("FilterButton", -1, null, 0);
            _roleInfos[index++] = new RoleInfo("FilterDisabled", -1, null, 300);
            _roleInfos[index++] = new RoleInfo("FilterRuleDropDownHoverItem", -1, null, 400);
            _roleInfos[index++] = new RoleInfo("FilterScrollbarIntersection", -1, null, 300);
            _roleInfos[index++] = new RoleInfo("FilterRowSelectorImage", -1, null, 100);
            _roleInfos[index++] = new RoleInfo("FilterRowSelectorCssClass", -1, null, 100);
            // These three cell roles get a selector that targets the TD cells of the matching
            // filter row. OnLoad overwrites these selectors and also the selector of slot 1, using
            // the user agent of the current request.
            _roleInfos[index++] = new RoleInfo("FilterRowCell", -1, string.Format("TR.{0}FilterRow>TD", "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder), 100);
            _roleInfos[index++] = new RoleInfo("FilterRowTopCell", -1, string.Format("TR.{0}FilterRowTop>TD", "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder), 200);
            _roleInfos[index++] = new RoleInfo("FilterRowBottomCell", -1, string.Format("TR.{0}FilterRowBottom>TD", "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder), 200);
            _roleInfos[index++] = new RoleInfo("FilterRowExpansionColumnCssClass", -1, null, 100);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the expression that was applied by the last bind. BehaviorEvents_DataBinding
        /// removes this part from a DataViewDataSourceAdapter row filter before it sets the new
        /// expression, and the empty-records path uses it to decide whether to clear the filter.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        private string OldFilterExpression
        {
            get { return GetValue(Filtering.OLDEXPRESSION, ""); }
            set { SetValue(Filtering.OLDEXPRESSION, value); }
        }



        /// <summary>
        /// Built by InternalApplyFilter and pushed into the data view's RowFilter on each binding.
        /// SaveViewState stores it as the third item, so the last expression is used again on a
        /// postback that does not rebuild it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        private string FilterExpression
        {
            get { return GetValue(Filtering.EXPRESSION, ""); }
            set { SetValue(Filtering.EXPRESSION, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether where the filter row is displayed.
        /// </summary>
        [LocalizedDescription("LD_P_FilteringVisibility")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(FilteringVisibility.Visible)]
        public FilteringVisibility Visibility
        {
            // Hidden does not remove the filter row: CreateRecordTemplates and the intersection
            // HTML add "display: none; visibility: hidden" to the row style instead.
            get { return (FilteringVisibility)GetValue(FILTERVISIBILITY, FilteringVisibility.Visible); }
            set { SetValue(FILTERVISIBILITY, value); }
        }


        /// <summary>
        /// Gets or sets the z-index of the filter rule dropdown.
        /// </summary>
        [LocalizedDescription("LD_P_FilterRuleDropdownZIndex")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(100100)]
        public int FilterRuleDropdownZIndex
        {
            get { return GetValue(FILTERRULEDROPDOWNZINDEX, 100100); }
            set { SetValue(FILTERRULEDROPDOWNZINDEX, value); }
        }

        /// <summary>
        /// Gets or sets the Filtering Alignment
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_FilteringAlignment")]
        [DefaultValue(typeof(FilteringAlignment), "Top")]
        public FilteringAlignment Alignment 
        {
            get { return (FilteringAlignment)GetValue(FILTERROWALIGNMENT, FilteringAlignment.Top); }
            // The records are moved only after OnLoad has created them (Grid and _filterRowTop
            // set). Before that only the value is stored and OnLoad attaches the matching record.
            // The Contains checks stop a record being added twice, and the bottom row is inserted
            // at footer index 0 so it comes before the other footer rows.
            set
            {
                if (this.Grid != null && this._filterRowTop != null)
                {


                    if (value == FilteringAlignment.Bottom)
                    {
                        if (!this.Grid.FooterXml.Contains(this._filterRowBottom))
                            this.Grid.FooterXml.Insert(0, this._filterRowBottom);

                        if (this.Grid.HeaderXml.Contains(this._filterRowTop))
                            this.Grid.HeaderXml.Remove(this._filterRowTop);
                    }
                    else
                    {
                        if (!this.Grid.HeaderXml.Contains(this._filterRowTop))
                            this.Grid.HeaderXml.Add(this._filterRowTop);

                        if (this.Grid.FooterXml.Contains(this._filterRowBottom))
                            this.Grid.FooterXml.Remove(this._filterRowBottom);
                    }
                }
                // The new value is stored after the move, so code reading Alignment during the
                // move still sees the old side.
                SetValue(FILTERROWALIGNMENT, value);
            }
        }


        /// <summary>
        /// Gets or sets a value that indicates whether the filter is case sensitive. The filter is case insensitive by default.
        /// </summary>
        [LocalizedDescription("LD_P_CaseSensitive")]
        [DefaultValue(false)]
        public bool CaseSensitive
        {
            get { return GetValue(CASESENSITIVE, false); }
            set { SetValue(CASESENSITIVE, value); }
        }


		/// <summary>
		/// Gets whether grid filtering is applied
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Filtered
		{
			// Read-only for callers; ApplyFilter and the DataBinding handler set the backing value
			// to true, and the DataBinding handler resets it to false when a container grid has no
			// records and an old expression existed.
			get { return FilteredStatus; }
		}

		private bool FilteredStatus
		{
			get { return GetValue(FILTERAPPLIED, false); }
			set { SetValue(FILTERAPPLIED, value); }
		}

        /// <summary>
        /// Gets or sets the css class (style) that is rendered when Filtering Behavior is applied to the Grid but the 
        /// filter row is displayed Top and Bottom.
        /// </summary>
        [LocalizedDescription("LD_P_FilteringCssClass")]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        public string FilteringCssClass
        {
            get { return GetValue(FILTERINGCSSCLASS, ""); }
            set { SetValue(FILTERINGCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the css class (style) that is rendered when FilterRuleDropDown Behavior is applied to the Grid but the 
        /// filter row is displayed Top and Bottom.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_FilterRuleDropDownCssClass")]
        public string FilterRuleDropDownCssClass
        {
            get { return GetValue(FILTERRULEDROPDOWNCSSCLASS, ""); }
            set { SetValue(FILTERRULEDROPDOWNCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the CSS class (style) that is rendered for FilterRuleDropDownItem Behavior that is applied to the Grid.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_FilterRuleDropDownItemCssClass")]
        public string FilterRuleDropDownItemCssClass
        {
            get { return GetValue(FILTERRULEDROPDOWNITEMCSSCLASS, ""); }
            set { SetValue(FILTERRULEDROPDOWNITEMCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the CSS class that is rendered for the FilterRuleDropDownSelectedItem behavior
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_FilterRuleDropDownSelectedItemCssClass")]
        public string FilterRuleDropDownSelectedItemCssClass
        {
            get { return GetValue(FILTERRULEDROPDOWNSELECTEDITEMCSSCLASS, ""); }
            set { SetValue(FILTERRULEDROPDOWNSELECTEDITEMCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the css class that is rendered for the FilterRuleDropDownHoverItem behavior
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_P_FilterRuleDropDownHoverItemCssClass")]
        public string FilterRuleDropDownHoverItemCssClass
        {
            get { return GetValue(FILTERRULEDROPDOWNHOVERITEMCSSCLASS, ""); }
            set { SetValue(FILTERRULEDROPDOWNHOVERITEMCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to the filter button element that is inside every filter cell.
        /// </summary>
        [LocalizedDescription("LD_P_FilterButtonCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string FilterButtonCssClass
        {
            get { return GetValue(FILTERBUTTONCSSCLASS, ""); }
            set { SetValue(FILTERBUTTONCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets filter row selector image CSS class.
        /// This is the class applied to the image in the filter row selector.
        /// </summary>
        [LocalizedDescription("LD_P_FilterRowSelectorImageCssClass")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string FilterRowSelectorImageCssClass
        {
            get { return GetValue(FILTERROWSELECTORIMAGECSSCLASS, ""); }
            set { SetValue(FILTERROWSELECTORIMAGECSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets filter row selector CSS class. This is the class applied to each filter row selector TD element
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_FilterRowSelectorCssClass")]
        [DefaultValue("")]
        private string FilterRowSelectorCssClass
        {
            get { return GetValue(FILTERROWSELECTORCSSCLASS, ""); }
            set { SetValue(FILTERROWSELECTORCSSCLASS, value); }
        }

        #region SerializationProperties

        /// <summary>
        /// Returns whether the ColumnSettings property should be serialized. Always true.
        /// </summary>
        /// <returns>Whether the ColumnSettings property should be serialized.</returns>
        protected bool ShouldSerializeColumnSettings()
        {
            return true;
        }

        /// <summary>
        /// Gets column filtering settings.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [LocalizedDescription("LD_P_ColumnFilteringSettings")]
        [Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ColumnFilteringSettings ColumnSettings
        {
            get
            {
                // The base class keeps one settings collection built by CreateColumnSettings; this
                // property views it as ColumnFilteringSettings, so the cast yields null only if
                // that override returns a different type.
                return ((IColumnSettings)this).ColumnSettings as ColumnFilteringSettings;
            }
        }

        /// <summary>
        /// Returns whether the ColumnFilters property should be serialized. Always true.
        /// </summary>
        /// <returns>Whether the ColumnFilterss property should be serialized.</returns>
        protected bool ShouldSerializeColumnFilters()
        {
            return true;
        }

        /// <summary>
        /// Gets the collection with the column filters. Use this property to set predefined filters.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.Design.ColumnFilterItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ColumnFilters")]
        public ColumnFilters ColumnFilters
        {
            get
            {
                // View-state tracking starts right after creation, so filters added later are
                // recorded as changes. The grid may still be null here; OnLoad assigns it if so.
                if (_columnFilters == null)
                {
                    _columnFilters = new ColumnFilters(this.Grid);
                    (_columnFilters as IStateManager).TrackViewState();
                }
                return _columnFilters;
            }
        }
        #endregion
        #region Filter Animation

        /// <summary>
        /// Gets or sets filter animation type.
        /// </summary>
        [LocalizedDescription("LD_P_F_AnimationType")]
        [DefaultValue(AnimationEquationType.EaseInOut)]
        public AnimationEquationType AnimationType
        {
            get { return (AnimationEquationType)GetValue(ANIMATIONTYPE, AnimationEquationType.EaseInOut); }
            set { SetValue(ANIMATIONTYPE, value); }
        }

        /// <summary>
        /// Gets or sets whether filtering animation will be played.
        /// </summary>
        [LocalizedDescription("LD_P_F_AnimationEnabled")]
        [DefaultValue(false)]
        public bool AnimationEnabled
        {
            get { return GetValue(ANIMATIONENABLED, false); }
            set { SetValue(ANIMATIONENABLED, value); }
        }

        /// <summary>
        /// Gets or sets the duration of the whole animation.
        /// </summary>
        [LocalizedDescription("LD_P_F_AnimationDurationsMs")]
        [DefaultValue(300)]
        public int AnimationDurationMs
        {
            get { return GetValue(ANIMATIONDURATIONMS, 300); }
            set { SetValue(ANIMATIONDURATIONMS, value); }
        }
        #endregion

        /// <summary>
        /// Created on first use, so _addedColumnFilterKeys stays null until AddOneOrMoreFilters
        /// adds a new key, which SaveClientProperties relies on.
        /// </summary>
        private List<string> AddedColumnFilterKeys
        {
            get
            {
                if (_addedColumnFilterKeys == null)
                {
                    _addedColumnFilterKeys = new List<string>();
                }
                return _addedColumnFilterKeys;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Applie the filtering expression
        /// </summary>
        public void ApplyFilter()
        {
            // A DataFiltering handler that sets Cancel stops the call here, before the expression,
            // data source or filtered flag changes.
            if (OnDataFiltering())
                return;

            // With data view state or a templated column, the data source is invalidated first so
            // the rebind below gets data again instead of reusing cached records.
            if (base.Grid.EnableDataViewState || base.Grid.HasTemplatedColumn)
            {
                Grid.InvalidateDataSource();
            }

            // This flag is true when an expression was already in place before this call; it feeds
            // the selection test at the end.
            bool oldPredicateIsEmpty = !string.IsNullOrEmpty(this.FilterExpression);

            // Rebuilds FilterExpression from the current ColumnFilters.
            this.InternalApplyFilter();

            // DataBind raises the grid's DataBinding behavior event, and the handler there writes
            // FilterExpression into the data view's RowFilter, so the expression must be rebuilt
            // before this point.
            base.Grid.ResetToDefault();
            base.Grid.RequireRecordsClear = true;
            base.Grid.DataBind();

            // Remembered only after the bind, so the next binding can take exactly this expression
            // back out of the adapter's row filter.
            OldFilterExpression = FilterExpression;
            FilteredStatus = true;

            OnDataFiltered();

            // Selection is kept only when there was no expression before and there is none now.
            // For example, clearing the last filter (old expression "x", new "") clears selection,
            // while reapplying with no filters on either side keeps it.
            if (!string.IsNullOrEmpty(this.FilterExpression) || oldPredicateIsEmpty && string.IsNullOrEmpty(this.FilterExpression))
                this.ClearSelection();

            
        }

       #endregion

        #region Event Handlers

        private void BehaviorEvents_DataBinding(object sender, EventArgs e)
        {
            // In design mode the data view is left alone; no filter is applied to designer data.
            if (this.Grid.RunBot.DesignMode)
                return;


            // A container grid without records gets its row filter emptied if an old expression
            // exists, is marked unfiltered, and returns before any expression is set.
            if (this.Grid is ContainerGrid && !((this.Grid as ContainerGrid).DoesGridHaveRecords))
            {
                if (!string.IsNullOrEmpty(this.OldFilterExpression))
                {
                    this.Grid.GetDataView().OwnerDataSource.RowFilter = "";
                    FilteredStatus = false;
                }
                return;
            }

            // The && binds tighter than ||, so this reads as: (first request, or a container grid
            // whose parent row is populating or whose records changed) and not already filtered;
            // or any postback with client rendering. These are the cases where predefined
            // ColumnFilters become the expression without a call to ApplyFilter.
            if ((!this.Grid.Page.IsPostBack || this.Grid is ContainerGrid && ((this.Grid as ContainerGrid).IsParentRowPopulating 
                || (this.Grid as ContainerGrid).DoesGridHaveRecordsChanged)) 
                && !this.FilteredStatus || (this.Grid.Page.IsPostBack && this.Grid.EnableClientRendering))
            {
                // With no filters the expression is not rebuilt, so FilterExpression keeps the
                // value loaded from view state.
                if (this.ColumnFilters.Count > 0)
                {
                    InternalApplyFilter();                    
                    OldFilterExpression = FilterExpression;
                    FilteredStatus = true;
                }
            }

            // For a DataViewDataSourceAdapter the part added by the previous bind is cleared from
            // its row filter first, so expressions from successive binds do not pile up.
            if (!string.IsNullOrEmpty(this.OldFilterExpression) && 
                this.Grid.GetDataView().DataAdapter is DataViewDataSourceAdapter)
            {
                ((DataViewDataSourceAdapter)this.Grid.GetDataView().DataAdapter).ClearPartOfRowFilter(this.OldFilterExpression);
            }

            // Runs on every non-design binding that reaches this point, so the stored expression
            // and case setting are reapplied even when nothing above changed them.
            this.Grid.GetDataView().OwnerDataSource.RowFilter = this.FilterExpression;
            this.Grid.GetDataView().OwnerDataSource.CaseSensitive = this.CaseSensitive;

            

        }

        /// <summary>
        /// On the first request only, each predefined filter without a ColumnType gets one resolved
        /// from its column. Fields is used when it has entries, otherwise Columns; a filter whose
        /// key matches no column throws WDG_F_ColKeyNotFound.
        /// </summary>
        private void BehaviorEvents_DataBound(object sender, EventArgs e)
        {
            if (!this.Grid.RunBot.DesignMode && !this.Grid.Page.IsPostBack)
            {
                FieldCollection fc = null;
                if (this.Grid.Fields.Count > 0)
                {
                    fc = this.Grid.Fields;
                }
                else if (this.Grid.Columns.Count > 0)
                {
                    fc = this.Grid.Columns;
                }

                if (fc != null)
                {
                    foreach (ColumnFilter cf in this.ColumnFilters)
                    {
                        ControlDataField column = fc.FromKey(cf.ColumnKey);
                        if (column == null)
                        {
                            throw new Exception(SR.GetString("WDG_F_ColKeyNotFound"));
                        }
                        if (string.IsNullOrEmpty(cf.ColumnType))
                        {
                            // The resolver maps the column's CLR type to a type id; PreRender and
                            // UpdateColumnFilterConditionFromClientData switch on the ids
                            // "number", "date", "boolean" and "string".
                            JsTypeResolver jtr = new JsTypeResolver();
                            string columnType = jtr.ResolveTypeId(column.Type);
                            cf.ColumnType = columnType;
                        }
                    }
                }
            }
        }

#region XSLT
        /// <summary>
        /// Record and Items templates are always written. The per-Item template is skipped when a
        /// BeforeFilterItemMatchTemplate handler sets Cancel; that handler receives
        /// CreateFilterItemXml as a delegate so it can write the item markup itself.
        /// </summary>
        void BehaviorEvents_CreateCustomTemplates(object sender, RenderingXslEventArgs e)
        {
            CreateRecordTemplates(e.Writer);
            CreateItemsTemplates(e.Writer);
            if (!this.OnBeforeFilterItemMatchTemplate(e.Writer, new GridBehaviorEvents.RenderFilterItemXml(CreateFilterItemXml)))
            {
                CreateItemTemplates(e.Writer);
            }
        }

        /// <summary>
        /// Called by the grid while it writes the footer XSL; only with Bottom alignment does it
        /// emit the apply-templates call that selects Record nodes in mode FilterBottom, matched by
        /// a template from CreateRecordTemplates.
        /// </summary>
        private void RenderFilterRowBottomXsl(object sender, RenderingXslEventArgs e)
        {
            if (this.Alignment == FilteringAlignment.Bottom)
            {
                e.Writer.WriteStartElement("apply-templates", XslNamespace);
                e.Writer.WriteAttributeString("select", "Record");
                e.Writer.WriteAttributeString("mode", "FilterBottom");
                e.Writer.WriteEndElement();
            }
        }
#endregion XSLT
        #region CLIENT PROPERTIS

        /// <summary>
        /// Occurs before the grid is rendered
        /// </summary>
        /// <param name="sender">The sender.</param>
        protected override void BehaviorEvents_PreRender(object sender)
        {
            // In design mode both records are discarded and rebuilt on every PreRender, detaching
            // the old ones first, so the designer shows the current Alignment and columns.
            if (this.Grid.RunBot.DesignMode)
            {
                if (_filterRowTop != null && this.Grid.HeaderXml.Contains(this._filterRowTop))
                {
                    this.Grid.HeaderXml.Remove(this._filterRowTop);

                    _filterRowTop = null;
                }


                // The rowType attribute is what the XSL test "@rowType = 'filterRow'" looks for; a
                // record without it renders nothing from the filter templates.
                _filterRowTop = this.Grid.Records.CreateRecord() as GridRecord;
                _filterRowTop.XmlAttributes["rowType"] = "filterRow";
                if (this.Alignment == FilteringAlignment.Top)
                    this.Grid.HeaderXml.Add(_filterRowTop);


                if (_filterRowBottom != null && this.Grid.FooterXml.Contains(this._filterRowBottom))
                {
                    this.Grid.FooterXml.Remove(this._filterRowBottom);

                    _filterRowBottom = null;
                }


                _filterRowBottom = this.Grid.Records.CreateRecord() as GridRecord;
                _filterRowBottom.XmlAttributes["rowType"] = "filterRow";
                if (this.Alignment == FilteringAlignment.Bottom)
                    this.Grid.FooterXml.Insert(0, this._filterRowBottom);
            }
            else
            {
                // At run time a record that is missing from its header or footer list is put back,
                // with the Contains checks preventing a second copy.
                if (this.Alignment == FilteringAlignment.Top && this._filterRowTop != null && !this.Grid.HeaderXml.Contains(this._filterRowTop))
                    this.Grid.HeaderXml.Add(_filterRowTop);

                if (this.Alignment == FilteringAlignment.Bottom && this._filterRowBottom != null && !this.Grid.FooterXml.Contains(this._filterRowBottom))
                    this.Grid.FooterXml.Insert(0, this._filterRowBottom); 
            }

            base.BehaviorEvents_PreRender(sender);
            // The class starts with the FilteringCssClass role (resolved with the user class) and
            // the FilterRowCell role, then gets the top or bottom row and cell roles below. The
            // result is appended to the displayed record's existing class with the grid item class
            // last, e.g. existing "a" becomes "a " + css_class + " " + item class.
            string css_class = this.ResolveCssClass(this.FilteringCssClass, RoleTable.FilteringCssClass) + " " + this.ResolveCssClass(null, RoleTable.FilterRowCellCssClass);
            // Holds the current class attribute of whichever record matches Alignment.
            string currentRowClatterClass;
            if (this.Alignment == FilteringAlignment.Top)
                currentRowClatterClass = this._filterRowTop.XmlAttributes["class"] as string;
            else
                currentRowClatterClass = this._filterRowBottom.XmlAttributes["class"] as string;

            if (Alignment == FilteringAlignment.Top)
            {
                css_class = css_class + " " + ResolveCssClass(null, RoleTable.FilterRowTopCssClass) + " " + ResolveCssClass(null, RoleTable.FilterRowTopCellCssClass);
            }
            else
            {
                css_class = css_class + " " + ResolveCssClass(null, RoleTable.FilterRowBottomCssClass) + " " + ResolveCssClass(null, RoleTable.FilterRowBottomCellCssClass);
            }
            // A space is added only when there is an existing class, so an empty one gives no
            // leading space.
            if (!string.IsNullOrEmpty(currentRowClatterClass))
                currentRowClatterClass += " ";
            currentRowClatterClass += css_class + " " + this.Grid.RunBot.StyleBot.GetStyleClassString(GRIDITEMCSSCLASSROLE, this.Grid.ItemCssClass);

            if (this.Alignment == FilteringAlignment.Top)
                this._filterRowTop.XmlAttributes["class"] = currentRowClatterClass;
            else
                this._filterRowBottom.XmlAttributes["class"] = currentRowClatterClass;

            // Used for any column that has no entry in ColumnSettings, so every cell gets images,
            // alt text and an enabled state.
            ColumnFilteringSetting generalSettrings = new ColumnFilteringSetting(this.Grid);

            GridRecord recordToDisplayTo = (this.Alignment == FilteringAlignment.Top ? this._filterRowTop : this._filterRowBottom);
            // One item per column of the displayed record; all attributes below go on that item
            // and are read by the XSL from CreateFilterItemXml.
            for (int i = 0; i < recordToDisplayTo.Items.Count; i++)
            {
                string key = recordToDisplayTo.Items[i].Column.Key;
                bool hasTemplate = false;
                ColumnFilteringSetting cfs = this.ColumnSettings.GetFilterSettings(key);
                if (cfs == null)
                {
                    cfs = generalSettrings;
                }
                // Template columns show no value or tooltip and are rendered as disabled cells
                // below.
                if (recordToDisplayTo.Items[i].Column is TemplateDataField)
                    hasTemplate = true;
                
                ColumnFilter currentFilter = this.ColumnFilters.GetFilter(key);
                string ttText = null; //tool tip text 
                bool isAllFilter = false; //all filter cannot be removed.
                // The type id comes from the field type; in design mode GetDesignColumnType is
                // used instead, taking the filter's ColumnType or inferring it from the
                // condition's node class.
                if (currentFilter != null && !hasTemplate)
                {
                    GridField field = recordToDisplayTo.Items[i].Column;
                    JsTypeResolver jtr = new JsTypeResolver();
                    string type = jtr.ResolveTypeId(field.Type);
                    if (this.Grid.RunBot.DesignMode)
                        type = this.GetDesignColumnType(currentFilter);
                    string textValue = null;

                    // If the condition's node class does not match the column type, the as cast
                    // gives null, the member access throws, and the catch reports WDG_F_WrongRule
                    // with the node type, column key and column type.
                    try
                    {
                        switch (type)
                        {
                            case "number":
                                FilteringNode number = currentFilter.Condition;
                                RuleNumberNode numberRule = number as RuleNumberNode;
                                object numberValue;
                                // A NaN value or an IsNull or IsNotNull rule means no value:
                                // filterValue is empty and the id carries "". Otherwise the value
                                // is converted to the field type when one is known, then
                                // formatted, falling back to double.ToString when formatting gives
                                // an empty string.
                                if (double.IsNaN(numberRule.Value) || numberRule.Rule == NumericFilterRules.IsNull || numberRule.Rule == NumericFilterRules.IsNotNull)
                                {
                                    numberValue = "";
                                    recordToDisplayTo.Items[i].XmlAttributes["filterValue"] = "";
                                }
                                else
                                {
                                    numberValue = numberRule.Value;

                                    if (field.Type != null)
                                        textValue = field.FormatValue(DataBot.ChangeType(numberRule.Value, field.Type));
                                    else
                                        textValue = field.FormatValue(numberRule.Value);

                                    recordToDisplayTo.Items[i].XmlAttributes["filterValue"] = !string.IsNullOrEmpty(textValue)
                                        ? textValue
                                        : numberRule.Value.ToString();
                                }
                                // The value is serialized to JSON and packed with the "val" name
                                // into the id attribute, which the item XSL copies onto the TD.
                                recordToDisplayTo.Items[i].XmlAttributes["id"] = this.Grid.RunBot.GetXAttributeValue(new string[] { "val", BaseGrid.JavaScriptSerializer.Serialize(numberValue) });
                                // The tooltip is the localized rule name; an All rule is flagged
                                // so the "before applied" image is shown and the tooltip is not
                                // used.
                                ttText = GetCultureInvarianteRuleString(numberRule.Rule.GetType(), (int)numberRule.Rule);
                                isAllFilter = numberRule.Rule == NumericFilterRules.All;
                                break;
                            case "date":
                                FilteringNode dateFilter = currentFilter.Condition;
                                RuleDateNode ruleDate = dateFilter as RuleDateNode;
                                
                                // DateTime.MinValue stands for no value, so neither filterValue
                                // nor id is set for it; the tooltip and All flag are still
                                // computed.
                                if (ruleDate.Value != DateTime.MinValue)
                                {
                                    object datevalue = ruleDate.Value;

                                    textValue = field.FormatValue(ruleDate.Value);
                                    recordToDisplayTo.Items[i].XmlAttributes["filterValue"] = string.IsNullOrEmpty(textValue)
                                        ? ruleDate.Value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
                                        : textValue;

                                    DateTime d_value = (DateTime)datevalue;
                                    // Components are joined by tildes without padding, so January
                                    // gives "1" and midnight gives "0~0~0~0" for the time fields.
                                    // It is the same format SaveClientProperties uses for
                                    // fdefdate.
                                    object dvalue = string.Format("{0}~{1}~{2}~{3}~{4}~{5}~{6}", d_value.Year.ToString(), d_value.Month.ToString(), d_value.Day.ToString(), d_value.Hour.ToString(), d_value.Minute.ToString(), d_value.Second.ToString(), d_value.Millisecond.ToString());
                                    string val = BaseGrid.JavaScriptSerializer.Serialize(dvalue);
                                    recordToDisplayTo.Items[i].XmlAttributes["id"] = this.Grid.RunBot.GetXAttributeValue(new string[] { "val", val });
                                }
                                ttText = GetCultureInvarianteRuleString(ruleDate.Rule.GetType(), (int)ruleDate.Rule);
                                isAllFilter = ruleDate.Rule == DateTimeFilterRules.All;
                                break;
                            case "boolean":
                                FilteringNode booleanFilter = currentFilter.Condition;
                                RuleBoolNode bol = booleanFilter as RuleBoolNode;
                                // An IsNull rule is shown as the "Indeterminate" string; other
                                // rules use their own localized name.
                                if (bol.Rule == BooleanFilterRules.IsNull)
                                {
                                    ttText = GetCultureInvarianteRuleString("Indeterminate");
                                }
                                else
                                {
                                    ttText = GetCultureInvarianteRuleString(bol.Rule.GetType(), (int)bol.Rule);
                                }

                                if (field is ICheckBoxField)
                                {
                                    ICheckBoxField cbf = field as ICheckBoxField;
                                    BooleanFilterRules rule = bol.Rule;

                                    switch (rule)
                                    {
                                        case BooleanFilterRules.True: ttText = cbf.ToolTipChecked; break;
                                        case BooleanFilterRules.False: ttText = cbf.ToolTipUnchecked; break;
                                        case BooleanFilterRules.IsNull: ttText = cbf.ToolTipPartial; break;
                                    }

                                    // Checkbox tooltips are format strings; {0} gets "Null" for
                                    // IsNull, otherwise the localized rule string.
                                    ttText = string.Format(ttText, rule == BooleanFilterRules.IsNull ? "Null" : SR.GetString("LS_FilterRule_" + rule.ToString()));
                                }

                                isAllFilter = bol.Rule == BooleanFilterRules.All;
                                break;
                            // A string filter shows the formatted value, or the raw value's
                            // ToString when formatting gives an empty string.
                            case "string":
                                FilteringNode stringFilter = currentFilter.Condition;
                                RuleTextNode ruleText = stringFilter as RuleTextNode;
                                textValue = field.FormatValue(ruleText.Value);
                                recordToDisplayTo.Items[i].XmlAttributes["filterValue"] = string.IsNullOrEmpty(textValue)
                                    ? ruleText.Value.ToString()
                                    : textValue;
                                ttText = GetCultureInvarianteRuleString(ruleText.Rule.GetType(), (int)ruleText.Rule);
                                isAllFilter = ruleText.Rule == TextFilterRules.All;
                                break;

                            default:
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception(string.Format(SR.GetString("WDG_F_WrongRule"), currentFilter.Condition.GetType().FullName, key, recordToDisplayTo.Items[i].Column.Type));
                    }
                }
                    
        
                ImageObject img;
                // The "before applied" image is used when the grid is not filtered, the column has
                // no filter, or the rule is All; otherwise the "after applied" image, which starts
                // with no alt text.
                if (!this.Filtered || this.ColumnFilters.GetFilter(key) == null || isAllFilter)
                {
                    img = new ImageObject(this.Grid.RunBot, "befapp", cfs.BeforeFilterAppliedAltText);
                    img.ImageUrl = cfs.BeforeFilterAppliedImageUrl;
                    img.AltText = cfs.BeforeFilterAppliedAltText;
                }
                else
                {
                    img = new ImageObject(this.Grid.RunBot, "aftapp", "");
                    img.ImageUrl = cfs.AfterFilterAppliedImageUrl;
                }
                

                // A rule tooltip replaces the alt text, except for All, which keeps the settings'
                // "before applied" text.
                if (ttText != null && !isAllFilter)
                {
                    img.AltText = ttText;
                }
                // bool.ToString gives "True" or "False", and the XSL tests
                // @filterEnabled!='False', so the casing of this string decides the enabled
                // branch.
                recordToDisplayTo.Items[i].XmlAttributes["filterEnabled"] = hasTemplate ? false.ToString() : cfs.Enabled.ToString();

                // The disabled class is resolved from the column setting and then the
                // FilterDisabled role; the XSL appends it to any existing cell class.
                if (!cfs.Enabled || hasTemplate)
                {
                    recordToDisplayTo.Items[i].XmlAttributes["filterDisabledCSS"] = ResolveCssClass(cfs.DisabledCssClass, RoleTable.FilterDisabledCssClass);                    
                }

                // The image is rendered to an HTML string with a title equal to its alt text. That
                // string goes into filterBtn, which the XSL writes unescaped inside the button;
                // with the IsMozilla flag the text is also put in filterBtnTitle, which becomes
                // the button's title.
                StringWriter sw = new StringWriter();
                HtmlTextWriter tw = new HtmlTextWriter(sw);
                tw.AddAttribute(HtmlTextWriterAttribute.Title, img.AltText);
                img.Render(tw);
                if (this.Grid.RunBot.UserAgent.IsMozilla)
                    recordToDisplayTo.Items[i].XmlAttributes["filterBtnTitle"] = img.AltText;
                recordToDisplayTo.Items[i].XmlAttributes["filterBtn"] = sw.ToString();

                // In design mode a width style is set from the column width, or the grid default
                // when the column has none; nothing is set when both are empty.
                if (this.Grid.RunBot.DesignMode)
                {
                    if (!(recordToDisplayTo.Items[i].Column.Width.IsEmpty && Grid.DefaultColumnWidth.IsEmpty))
                        recordToDisplayTo.Items[i].XmlAttributes["style"] = "width: " + (recordToDisplayTo.Items[i].Column.Width.IsEmpty ?
                            Grid.DefaultColumnWidth.ToString() : recordToDisplayTo.Items[i].Column.Width.ToString());
                }
                // Raised last, so handlers see and may change every attribute set above.
                this.OnFilterItemXmlAttributes(recordToDisplayTo.Items[i]);
            }
        }
 #endregion CLIENT PROPERTIS
      #region RULE DROP DOWNS
        /// <summary>
        /// The four hidden rule lists are written after the grid markup on each non-design render,
        /// whatever the column types.
        /// </summary>
        private void BehaviorEvents_AfterGridRender(object sender, RenderEventArgs e)
        {
            if (this.Grid.RunBot.DesignMode)
            {
                return;
            }
            
            this.RenderStringRuleDropDown(e.Writer);
            this.RenderDateTimeRuleDropDown(e.Writer);
            this.RenderNumericRuleDropDown(e.Writer);
            this.RenderBooleanRuleDropDown(e.Writer);
        }

        /// <summary>
        /// Header counterpart of RenderFilterRowBottomXsl: the top filter row is rendered only with
        /// Top alignment.
        /// </summary>
        private void RenderFilterRowTopXsl(object sender, RenderingXslEventArgs e)
        {
            if (this.Alignment == FilteringAlignment.Top)
            {
                e.Writer.WriteStartElement("apply-templates", XslNamespace);
                e.Writer.WriteAttributeString("select", "Record");
                e.Writer.WriteAttributeString("mode", "FilterTop");
                e.Writer.WriteEndElement();
            }
        }

      #endregion //RULE DROP DOWNS

       #region DataSourceAssigning

        /// <summary>
        /// Any unbound column with filtering enabled (no setting counts as enabled) makes the data
        /// source a sortable collection.
        /// </summary>
        private void BehaviorEvents_DataSourceAssigning(object sender, DataSourceEventArgs e)
        {
            foreach (GridField column in this.Grid.Columns)
            {
                if (column is UnboundField)
                {
                    string key = column.Key;
                    ColumnFilteringSetting cfs = ColumnSettings[key];
                    if ((cfs == null || cfs.Enabled))
                    {
                        e.RequireSortableCollection = true;
                    }
                }
            }
        }

      #endregion DataSourceAssigning

        #endregion

        #region IBehaviorInterface implementation

        /// <summary>
        /// Gets the current behavior name
        /// </summary>
        public override string Name
        {
            get { return BehaviorName; }
        }

        #region AppStyling

        // Return the roles (special or control parts) for the behavior.

        /// <summary>
		/// Returns the number of roles defined by the behavior
		/// </summary>
		/// <returns>The number of roles.</returns>
		protected override int GetRoleCount()
		{
			// Also sizes _roleInfos in the constructor, so it must be the base role count plus the
			// sixteen filtering roles.
			return RoleTable.Count;
		}

		/// <summary>
		/// Indices into _roleInfos. Slot n holds the n-th filtering role added in the constructor,
		/// so the names differ: FilteringCssClass is the FilterRow role and FilterRowTopCssClass is
		/// the FilterRowTop role.
		/// </summary>
		private static class RoleTable
		{
			public const int FilteringCssClass = 1;
			public const int FilterRowTopCssClass = 2;
			public const int FilterRowBottomCssClass = 3;
			public const int FilterRuleDropDownCssClass = 4;
			public const int FilterRuleDropDownItemCssClass = 5;
			public const int FilterRuleDropDownSelectedItemCssClass = 6;
			public const int FilterButtonCssClass = 7;
			public const int FilterDisabledCssClass = 8;
			public const int FilterRuleDropDownHoverItemCssClass = 9;
			public const int FilterScrollbarIntersection = 10;
			public const int FilterRowSelectorImageCssClass = 11;
			public const int FilterRowSelectorCssClass = 12;
			/// <summary>
			/// Index 13 is the FilterRowCell role. OnLoad rewrites the slots of these three and of FilteringCssClass
			/// through these constants, so these numbers must stay equal to the slots the constructor
			/// fills.
			/// </summary>
			public const int FilterRowCellCssClass = 13;
			public const int FilterRowTopCellCssClass = 14;
			public const int FilterRowBottomCellCssClass = 15;
			public const int FilterRowExpansionColumnCssClass = 16;
			public const int Count = 17;
		}

        /// <summary>
        /// Creates an instance of the default column settings class filtering column settings.
        /// </summary>
        public override ColumnSettingCollection CreateColumnSettings()
        {
            return new ColumnFilteringSettings(this.Grid);
        }

        /// <summary>
        /// Returns a specified role at the common index.
        /// </summary>
        /// <param name="index">Specifies the common index.</param>
        /// <returns>RoleInfo object defining the role.</returns>
        protected override RoleInfo GetRoleInfo(int index)
        {
            // Indices outside 0..RoleTable.Count-1 yield null instead of throwing.
            if (index < 0 || index >= GetRoleCount())
            {
                return null;
            }
            return _roleInfos[index];
        }

        #endregion
#endregion

        #region ClientState


        /// <summary>
        /// Gets the number of client properties to be saved.
        /// </summary>
        protected override int PropCount
        {
            get { return 3; }
        }

        #endregion ClientState

        #region Behavior events

        /// <summary>
        /// Called when the behavior is created
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();          
            
            // With the IsIE6 flag each patched role name gets an "IE6" suffix and a descendant
            // selector; otherwise a child selector is used. For example, the top cell role gets
            // "...FilterRowTop>TD" normally and "...FilterRowTopIE6 TD" with the flag.
            string hack = this.Grid.RunBot.UserAgent.IsIE6 ? "IE6" : String.Empty;
            string selectorTemplate = "TR.igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder + "FilterRow{0}TD";

            _roleInfos[RoleTable.FilterRowCellCssClass].RoleName += hack;
            _roleInfos[RoleTable.FilterRowCellCssClass].Selector = string.Format(selectorTemplate, Grid.RunBot.UserAgent.IsIE6 ? "IE6 " : ">");

            _roleInfos[RoleTable.FilterRowTopCellCssClass].RoleName += hack;
            _roleInfos[RoleTable.FilterRowTopCellCssClass].Selector = string.Format(selectorTemplate, Grid.RunBot.UserAgent.IsIE6 ? "TopIE6 " : "Top>");

            _roleInfos[RoleTable.FilterRowBottomCellCssClass].RoleName += hack;
            _roleInfos[RoleTable.FilterRowBottomCellCssClass].Selector = string.Format(selectorTemplate, Grid.RunBot.UserAgent.IsIE6 ? "BottomIE6 " : "Bottom>");

            _roleInfos[RoleTable.FilteringCssClass].RoleName += hack;
            _roleInfos[RoleTable.FilteringCssClass].Selector = string.Format(selectorTemplate, Grid.RunBot.UserAgent.IsIE6 ? "IE6 " : ">");

            // ColumnFilters may have been created before a grid was assigned (for example by view
            // state), so its Grid is filled in here.
            if (this.ColumnFilters.Grid == null)
            {
                this.ColumnFilters.Grid = this.Grid;
            }

            // Data handlers are attached only when their field is null; the render handlers below
            // are detached and replaced each time, so each handler is attached at most once
            // however often OnLoad runs.
            if (this._gridDataBinding == null)
            {
                this._gridDataBinding = new GridBehaviorEvents.DataBindingHandler(BehaviorEvents_DataBinding);
                this.Grid.BehaviorEvents.DataBinding += this._gridDataBinding;
            }

            if (this._gridDataBound == null)
            {
                this._gridDataBound = new GridBehaviorEvents.DataBoundHandler(BehaviorEvents_DataBound);
                this.Grid.BehaviorEvents.DataBound += this._gridDataBound;
            }


            if (this._gridBeforeFooterRender != null)
                this.Grid.BehaviorEvents.BeforeFooterXslRender -= this._gridBeforeFooterRender;
            this.Grid.BehaviorEvents.BeforeFooterXslRender += this._gridBeforeFooterRender = new GridBehaviorEvents.BeforeFooterXslRenderHandler(this.RenderFilterRowBottomXsl);

            if (this._gridAfterHeaderRender != null)
                this.Grid.BehaviorEvents.AfterHeaderXslRender -= this._gridAfterHeaderRender;
            this.Grid.BehaviorEvents.AfterHeaderXslRender += this._gridAfterHeaderRender = new GridBehaviorEvents.AfterHeaderXslRenderHandler(this.RenderFilterRowTopXsl);

            if (this._gridCreateCustomTemplates != null)
                this.Grid.BehaviorEvents.CreateCustomTemplates -= this._gridCreateCustomTemplates;
            this.Grid.BehaviorEvents.CreateCustomTemplates += this._gridCreateCustomTemplates = new GridBehaviorEvents.CreateCustomTemplateHandler(this.BehaviorEvents_CreateCustomTemplates);

            if (this._gridAfterRender != null)
                this.Grid.BehaviorEvents.AfterGridRender -= this._gridAfterRender;
            this.Grid.BehaviorEvents.AfterGridRender += this._gridAfterRender = new GridBehaviorEvents.AfterGridRenderHandler(this.BehaviorEvents_AfterGridRender);

            if (this._dataSourceAssigningHandler == null)
            {
                this._dataSourceAssigningHandler = new GridBehaviorEvents.DataSourceAssigningHandler(this.BehaviorEvents_DataSourceAssigning);
                this.Grid.BehaviorEvents.DataSourceAssigning += this._dataSourceAssigningHandler;
            }


            // Each record is created once, and only the one matching Alignment is attached. A
            // record that already exists is not reattached here; the Alignment setter and
            // PreRender do that.
            if (this._filterRowTop == null)
            {
                this._filterRowTop = this.Grid.Records.CreateRecord() as GridRecord;
                this._filterRowTop.XmlAttributes["rowType"] = "filterRow";
                    if (this.Alignment == FilteringAlignment.Top)
                        this.Grid.HeaderXml.Add(this._filterRowTop);
            }            

            if (this._filterRowBottom == null)
            {
                this._filterRowBottom = this.Grid.Records.CreateRecord() as GridRecord;
                this._filterRowBottom.XmlAttributes["rowType"] = "filterRow";
                    if (this.Alignment == FilteringAlignment.Bottom)
                        this.Grid.FooterXml.Insert(0, this._filterRowBottom);
            }

            // Tests the backing field, not the property, so no collection is created here; the
            // flag is set only for an enabled behavior on a container grid with at least one
            // filter.
            if (this.Grid is Infragistics.Web.UI.GridControls.ContainerGrid && this.Enabled &&
                this._columnFilters != null && this._columnFilters.Count > 0)
            {
                (this.Grid as Infragistics.Web.UI.GridControls.ContainerGrid).ForceEmptyRowIslandDisplay = true;
            }
        }

        /// <summary>
        /// Occurs when the behavior is unloaded
        /// </summary>
        protected override void OnUnload()
        {
            // The render delegate fields are not cleared, so the next OnLoad runs -= on delegates
            // that are no longer attached, which has no effect.
            base.OnUnload();

            if (this._gridDataBinding != null)
            {
                this.Grid.BehaviorEvents.DataBinding -= this._gridDataBinding;
                this._gridDataBinding = null;
            }

            if (this._gridDataBound != null)
            {
                this.Grid.BehaviorEvents.DataBound -= this._gridDataBound;
                this._gridDataBound = null;
            }


            if (this._gridBeforeFooterRender != null)
                this.Grid.BehaviorEvents.BeforeFooterXslRender -= this._gridBeforeFooterRender;
            if (this._gridAfterHeaderRender != null)
                this.Grid.BehaviorEvents.AfterHeaderXslRender -= this._gridAfterHeaderRender;
            if (this._gridCreateCustomTemplates != null)
                this.Grid.BehaviorEvents.CreateCustomTemplates -= this._gridCreateCustomTemplates;
            if (this._gridAfterRender != null)
                this.Grid.BehaviorEvents.AfterGridRender -= this._gridAfterRender;

            if (this._dataSourceAssigningHandler != null)
            {
                this.Grid.BehaviorEvents.DataSourceAssigning -= this._dataSourceAssigningHandler;
                this._dataSourceAssigningHandler = null;
            }


            // The records are detached but kept, so a later OnLoad reuses them and PreRender puts
            // the matching one back.
            if (Grid != null)
            {
                this.Grid.HeaderXml.Remove(this._filterRowTop);
                this.Grid.FooterXml.Remove(this._filterRowBottom);
            }

        }

        /// <summary>
        /// Occurs when the callback data is ready. Behavior errors will be notified in this event.
        /// </summary>
        /// <param name="callbackObject">The callback object.</param>
        protected override void OnCallbackCreated(CallbackObject callbackObject)
        {
            base.OnCallbackCreated(callbackObject);

            // Filtering changes rows, header and footer together, so the callback asks for a full
            // async render.
            Grid.RequestFullAsyncRender();
        }

        /// <summary>
        /// Occurs when the client issues a callback
        /// </summary>
        /// <param name="actionType">The type of action (command).</param>
        /// <param name="id">The row id.</param>
        /// <param name="value">The value sent from the client.</param>
        /// <param name="tag">User parameter.</param>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            // ApplyFilter with a null value just reapplies the current filters; the other actions
            // change ColumnFilters first and then call ApplyFilter, so every action goes through
            // the same rebind and events.
            if (actionType == "ApplyFilter") //apply filter
            {
                if (value !=  null)
                    this.AddOneOrMoreFilters(value);

                this.ApplyFilter();
            }
            else if (actionType == "AddColumnFilter") // add filter
            {
                this.AddOneOrMoreFilters(value);

                this.ApplyFilter();
            }
            else if (actionType == "RemoveColumnFilter") // remove filter
            {
                string key = value as string;
                this.ColumnFilters.Remove(this.ColumnFilters.GetFilter(key));
                this.ApplyFilter();
            }
            else if (actionType == "ClearColumnFilters") // clear filters
            {
                this.ColumnFilters.Clear();
                this.ApplyFilter();
            }

        }

        /// <summary>
        /// The value is either an array of filter dictionaries or a single one. An existing filter
        /// for the key keeps its ColumnType and gets only a new condition; a new filter takes its
        /// type from the client data and its key is recorded in AddedColumnFilterKeys.
        /// </summary>
        private void AddOneOrMoreFilters(object value)
        {
            object[] objects = value as object[];
            if (objects == null)
                objects = new object[] { value };

            foreach (object filter in objects)
            {
                Dictionary<string, object> filterData = filter as Dictionary<string, object>;
                string ColumnKey = filterData["_columnKey"] as string;
                int columnFilterIndex;
                if (this.ColumnFilters.Contains(ColumnKey))
                {
                    columnFilterIndex = this.ColumnFilters.IndexOf(this.ColumnFilters.GetFilter(ColumnKey));
                }
                else
                {
                    columnFilterIndex = this.CreateColumnFilterFromClientData(filterData);
                    this.AddedColumnFilterKeys.Add(ColumnKey);
                }
                this.UpdateColumnFilterConditionFromClientData(filterData, columnFilterIndex);
            }
        }

        /// <summary>
        /// Saves client properties for the behavior.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // Values are written under short client names; cfc, fa and fra give the filter count,
            // the filtered flag and the alignment.
            this.WriteClientOnlyProperty("cfc", this.ColumnFilters.Count);
            this.WriteClientOnlyProperty("fa", this.Filtered);
            this.WriteClientOnlyProperty("fra", this.Alignment);
            if (_addedColumnFilterKeys != null)
                this.WriteClientOnlyProperty("ack", BaseGrid.JavaScriptSerializer.Serialize(this.AddedColumnFilterKeys));
            this.WriteClientOnlyProperty("frddsic", this.ResolveCssClass(this.FilterRuleDropDownSelectedItemCssClass, RoleTable.FilterRuleDropDownSelectedItemCssClass));
            this.WriteClientOnlyProperty("frddhic", this.ResolveCssClass(this.FilterRuleDropDownHoverItemCssClass, RoleTable.FilterRuleDropDownHoverItemCssClass));
            this.WriteClientOnlyProperty("frddic", this.ResolveCssClass(this.FilterRuleDropDownItemCssClass, RoleTable.FilterRuleDropDownItemCssClass));
            this.WriteClientOnlyProperty("frsic", this.ResolveCssClass(this.FilterRowSelectorImageCssClass, RoleTable.FilterRowSelectorImageCssClass));
            this.WriteClientOnlyProperty("fae", this.AnimationEnabled);
            this.WriteClientOnlyProperty("fat", this.AnimationType);
            this.WriteClientOnlyProperty("fad", this.AnimationDurationMs);
         // DateTime.MinValue in the same tilde format as date ids, i.e. "1~1~1~0~0~0~0".
         DateTime defaultColFilterDate = DateTime.MinValue;
         this.WriteClientOnlyProperty("fdefdate", BaseGrid.JavaScriptSerializer.Serialize(string.Format("{0}~{1}~{2}~{3}~{4}~{5}~{6}", 
                defaultColFilterDate.Year.ToString(), 
                defaultColFilterDate.Month.ToString(), 
                defaultColFilterDate.Day.ToString(), 
                defaultColFilterDate.Hour.ToString(), 
                defaultColFilterDate.Minute.ToString(),
                defaultColFilterDate.Second.ToString(), 
                defaultColFilterDate.Millisecond.ToString()
                )));

         // A container grid outside design mode reports its TotalRowCount; any other grid uses the
         // count of rendered rows.
         int localRowCount = this.Grid.Rows.Count;      
            int totalRowCount = (!(this.Grid is Infragistics.Web.UI.GridControls.ContainerGrid) || this.Grid.RunBot != null && this.Grid.RunBot.DesignMode) 
                ? localRowCount 
                : (this.Grid as Infragistics.Web.UI.GridControls.ContainerGrid).TotalRowCount; 
         this.WriteClientOnlyProperty("ftrowcnt", totalRowCount);
         this.WriteClientOnlyProperty("ftrowcnt", totalRowCount);

            // Only client rendering needs the default image URLs and alt text, since server
            // rendering already put the images into each cell.
            if (this.Grid.EnableClientRendering)
            {
                ColumnFilteringSetting cfs = new ColumnFilteringSetting(this.Grid);
                this.WriteClientOnlyProperty("defAftImg", this.Grid.RunBot.StyleBot.ResolveImageUrl(cfs.AfterFilterAppliedImageUrl));
                this.WriteClientOnlyProperty("defBefImg", this.Grid.RunBot.StyleBot.ResolveImageUrl(cfs.BeforeFilterAppliedImageUrl));
                this.WriteClientOnlyProperty("defBefAlt", cfs.BeforeFilterAppliedAltText);
            }

            this.WriteClientOnlyProperty("fcs", this.CaseSensitive);

            base.SaveClientProperties();
        }


        /// <summary>
        /// Saves filter data.
        /// </summary>
        /// <param name="propertyObjectList">The collection with property objects.</param>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // Filters are added in collection order after the base objects, and LoadClientObjects
            // reads them back in the same order. A missing ColumnType is filled from Grid.Fields
            // when the key is found.
            base.SaveClientObjects(propertyObjectList);
            JsTypeResolver jtr = new JsTypeResolver();
            foreach (ColumnFilter cf in this.ColumnFilters)
            {
                if (string.IsNullOrEmpty(cf.ColumnType))
                {
                    ControlDataField column = this.Grid.Fields.FromKey(cf.ColumnKey);
                    if (column != null)
                    {
                        string columnType = jtr.ResolveTypeId(column.Type);
                        cf.ColumnType = columnType;
                    }
                }

                propertyObjectList.Add(cf);
            }
        }

        /// <summary>
        /// Loads state of all child objects (in client order).
        /// </summary>
        protected override void LoadClientObjectsTransactionList()
        {
            base.LoadClientObjectsTransactionList();

            foreach (ColumnFilter cf in this.ColumnFilters)
            {
                ((IClientState)cf).LoadTransationList(false);
            }
        }

        /// <summary>
        /// Loads state of all child objects.
        /// </summary>
        /// <param name="objects">Object which contains state info.</param>
        /// <returns>Index of first unprocessed item in the objects.</returns>
        protected override int LoadClientObjects(object[] objects)
        {
            // The base consumes the leading entries and returns where the filters start; each
            // filter then takes one entry if present. For example, base index 2, three filters and
            // four objects load filters 0 and 1 from objects[2] and objects[3], skip filter 2, and
            // return 5.
            int index = base.LoadClientObjects(objects);

            for (int cfi = 0; cfi < this.ColumnFilters.Count; cfi++)
            {
                if (index + cfi < objects.Length)
                    ((IClientState)this.ColumnFilters[cfi]).LoadClientState(objects[index + cfi] as object[]);
            }

            return index + this.ColumnFilters.Count;
        }

        /// <summary>
        /// Loads client state for all collection properties(ColumnSetting).
        /// </summary>
        /// <param name="data">The object that holds collection properties client states.</param>
        protected override void LoadClientCollections(object[] data)
        {
            // The first entry maps column keys to client property arrays. A key with no setting
            // gets a new ColumnFilteringSetting added to ColumnSettings before its properties are
            // loaded.
            IDictionary<string, object> dictionary = data[0] as IDictionary<string, object>;

            foreach (KeyValuePair<string, object> columnSetting in dictionary)
            {
                ColumnFilteringSetting setting = ColumnSettings[columnSetting.Key];
                if (setting == null)
                {
                    //unbound colum was not rendered and probably may have removeByID not deserialized yet
                    setting = new ColumnFilteringSetting();
                    setting.ColumnKey = columnSetting.Key;
                    ColumnSettings.Add(setting);
                }
                if (setting != null)
                {
                    ((IClientState)setting).LoadClientProperties(columnSetting.Value as object[]);
                }
            }
        }

        #region Scripts

        /// <summary>
        /// Registers any needed clientside scripts.
        /// </summary>
        /// <param name="scriptReferences">The script list.</param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            // Animation, dropdown and the grid filtering script are added after the base scripts.
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(this.ControlRunBot.ResolveScriptReference(
                "Infragistics.Web.UI.SharedScripts",
                "Infragistics.Web.UI.SharedScripts_obf",
                "igAnimation.js"));
            scriptReferences.Add(this.ControlRunBot.ResolveScriptReference(
                "Infragistics.Web.UI.SharedScripts",
                "Infragistics.Web.UI.SharedScripts_obf",
                "igDropDown.js"));
            scriptReferences.Add(this.ControlRunBot.ResolveScriptReference(
                "Infragistics.Web.UI.GridControls.WebDataGrid.js",
                "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
                "igWebDataGridFiltering.js"));
        }

        #endregion
        
        #region Load and Save view state

        /// <summary>
        /// Saves state of all child objects.
        /// </summary>
        /// <returns>Object which contains state info.</returns>
        protected override object SaveViewState()
        {
            // Order is base state, column filters, then expression; LoadViewState reads items 0, 1
            // and 2, so both must change together.
            ArrayList vs = new ArrayList();
            vs.Add(base.SaveViewState());
            vs.Add(((IStateManager)this.ColumnFilters).SaveViewState());
            vs.Add(FilterExpression);
            return vs;
        }

        /// <summary>
        /// Loads state of all child objects.
        /// </summary>
        /// <param name="savedState">Object which contains state info.</param>
        protected override void LoadViewState(object savedState)
        {
            ArrayList vs = (ArrayList)savedState;
            base.LoadViewState(vs[0]);
            // Existing filters are cleared first, so the loaded ones replace rather than join
            // them.
            this.ColumnFilters.Clear();
            ((IStateManager)this.ColumnFilters).LoadViewState(vs[1]);
            this.FilterExpression = (string)vs[2];
        }

        #endregion

        #endregion //Private methods

        #region Private Methods

        /// <summary>
        /// Clears selected cells and rows on every selection behavior of the grid, so no selection
        /// refers to rows the new filter removed.
        /// </summary>
        protected void ClearSelection()
        {
            foreach (IGridBehavior behavior in Grid.Behaviors)
            {
                if (behavior is ISelectionBehavior)
                {
                    ((ISelectionBehavior)behavior).SelectedCells.Clear();
                    ((ISelectionBehavior)behavior).SelectedRows.Clear();
                }
            }
        }

        /// <summary>
        /// Adds a filter for the client's column key and type and returns its index, which
        /// UpdateColumnFilterConditionFromClientData uses to set the condition.
        /// </summary>
        private int CreateColumnFilterFromClientData(IDictionary<string, object> filterData)
        {
            string columnKey = filterData["_columnKey"] as string;
            ColumnFilter cf = new ColumnFilter(this.Grid, columnKey);
            cf.ColumnType = filterData["_columnType"] as string;
            this.ColumnFilters.Add(cf);
            
            return this.ColumnFilters.IndexOf(cf);
        }

        /// <summary>
        /// The condition class is chosen by the filter's ColumnType. Each _rule cast unboxes the
        /// boxed client value to the rule enum; numbers are parsed with NumberStyles.Any and the
        /// current culture, dates go through ConvertClientStringToServerDate, and an empty _value
        /// leaves the node's default value. An unknown type sets the condition to null.
        /// </summary>
        private void UpdateColumnFilterConditionFromClientData(IDictionary<string, object> filterData, int columnFilterIndex)
        {
            IDictionary<string, object> conditionData = filterData["_condition"] as IDictionary<string, object>;
            FilteringNode condition = null;
            switch (this.ColumnFilters[columnFilterIndex].ColumnType)
            {
                case "number":
                    condition = new RuleNumberNode();
                    (condition as RuleNumberNode).Rule = (NumericFilterRules)conditionData["_rule"];
                    if (!string.IsNullOrEmpty(conditionData["_value"].ToString()))
                        (condition as RuleNumberNode).Value = double.Parse(conditionData["_value"].ToString(), NumberStyles.Any, NumberFormatInfo.CurrentInfo);
                    break;
                case "date":
                    condition = new RuleDateNode();
                    (condition as RuleDateNode).Rule = (DateTimeFilterRules)conditionData["_rule"];
                    if (!string.IsNullOrEmpty(conditionData["_value"].ToString()))
                        (condition as RuleDateNode).Value = this.Grid.ConvertClientStringToServerDate(conditionData["_value"].ToString());
                    break;
                case "boolean":
                    condition = new RuleBoolNode();
                    (condition as RuleBoolNode).Rule = (BooleanFilterRules)conditionData["_rule"];
                    break;
                case "string":
                    condition = new RuleTextNode((TextFilterRules)conditionData["_rule"], (string)conditionData["_value"]);
                    break;
                default:
                    break;
            }
            this.ColumnFilters[columnFilterIndex].Condition = condition;
        }

        private void InternalApplyFilter()
        {
            // Conditions are joined with " AND ", or with " && " when filtering is
            // case-insensitive and the adapter is an IQueryableDataSourceAdapter. Columns whose
            // settings disable filtering, template columns and empty conditions are skipped; for
            // example, filters on A (disabled) and B give just B's condition, and no usable
            // filters give "".
            string totalExpression = string.Empty;
            string separator = " AND ";

            if (!this.CaseSensitive && this.Grid.GetDataView().DataAdapter is IQueryableDataSourceAdapter)
            {
                separator = " && ";
            }

            for (int i = 0; i < this.ColumnFilters.Count; i++)
            {
                string ColumnKey = this.ColumnFilters[i].ColumnKey;
                if (!(this.ColumnSettings.GetFilterSettings(ColumnKey) != null &&
                    !this.ColumnSettings.GetFilterSettings(ColumnKey).Enabled))
                {
                    // A key with no matching column gives null here, which is not a
                    // TemplateDataField, so its condition is still included.
                    if (!(this.Grid.Columns[ColumnKey] is TemplateDataField))
                    {
                        string expr = this.ColumnFilters[i].GetDatabaseCondition();
                        if (expr.Length > 0)
                        {
                            if (totalExpression.Length > 0)
                                totalExpression += separator;
                            totalExpression += expr;
                        }
                    }
                }
            }
            
            FilterExpression = totalExpression;
        }

        /// <summary>
        /// Returns the filter's own ColumnType when set, otherwise maps the condition's exact class
        /// to a type id, and "" for anything else, which the PreRender switch ignores.
        /// </summary>
        private string GetDesignColumnType(ColumnFilter cf)
        {            
            if (!string.IsNullOrEmpty(cf.ColumnType))
                return cf.ColumnType;

            Type nodeType = cf.Condition.GetType();
            if (nodeType == typeof(RuleNumberNode))
            {
                return "number";
            }
            else if (nodeType == typeof(RuleDateNode))
            {
                return "date";
            }
            else if (nodeType == typeof(RuleBoolNode))
            {
                return "boolean";
            }
            else if (nodeType == typeof(RuleTextNode))
            {
                return "string";
            }
            
            return "";
        }

        #region XSLT
        /// <summary>
        /// Creates the xsl template that will generate the html for the filter rows (Top and Bottom)
        /// </summary>
        /// <param name="writer"></param>
        private void CreateRecordTemplates(XmlTextWriter writer)
        {
            // Two templates are written that differ only in mode, FilterTop and FilterBottom, so
            // whichever apply-templates call the header or footer emits finds one. With Hidden
            // visibility the hiding style is appended to each row's style.
            string fvr = ""; //filter row visibility 
            if (this.Visibility == FilteringVisibility.Hidden)
            {
                fvr = "display: none; visibility: hidden";
            }

            writer.WriteStartElement("template", XslNamespace);
            writer.WriteAttributeString("match", "Record");
            writer.WriteAttributeString("mode", "FilterTop");
            // Lets other behaviors write into the template before the rowType test.
            this.Grid.BehaviorEvents.OnBeforeAuxiliaryRecordXslRender(writer);
            writer.WriteStartElement("if", XslNamespace);//test="@rowType = 'filterRow'">
            writer.WriteAttributeString("test", "@rowType = 'filterRow'");

            // The TR is written raw because it is opened here and closed after the item templates;
            // {@class} and {@style} are attribute value templates filled from the record
            // attributes set in PreRender.
            writer.WriteRaw(String.Format(@"<tr {0}  class=""{1}"" style=""{2}"" >",
                this.Grid.RunBot.GetXAttributeString("mkr", "filterRow"), "{@class}", "{@style}" + fvr));
            // Lets the grid write row-selector and expansion cells with the filter row's resolved
            // classes before the filter cells.
            this.Grid.BehaviorEvents.OnBeforeRecordItemsXslRender(writer, this.ResolveCssClass(this.FilterRowSelectorCssClass, RoleTable.FilterRowSelectorCssClass), this.ResolveCssClass(null, RoleTable.FilterRowExpansionColumnCssClass));

            writer.WriteStartElement("apply-templates", XslNamespace);
            writer.WriteAttributeString("select", "Items");
            writer.WriteAttributeString("mode", "FilterButtonLeft");
            writer.WriteEndElement();//<xsl:apply-templates select="Items" mode="FilterButtonLeft" />
            writer.WriteRaw("</tr>");

            // Closes the xsl:if and then the xsl:template.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("template", XslNamespace);
            writer.WriteAttributeString("match", "Record");
            writer.WriteAttributeString("mode", "FilterBottom");
            this.Grid.BehaviorEvents.OnBeforeAuxiliaryRecordXslRender(writer);
            writer.WriteStartElement("if", XslNamespace);//test="@rowType = 'filterRow'">
            writer.WriteAttributeString("test", "@rowType = 'filterRow'");

            writer.WriteRaw(String.Format(@"<tr {0}  class=""{1}"" style=""{2}"" >",
                this.Grid.RunBot.GetXAttributeString("mkr", "filterRow"), "{@class}", "{@style}" + fvr));
            this.Grid.BehaviorEvents.OnBeforeRecordItemsXslRender(writer, this.ResolveCssClass(this.FilterRowSelectorCssClass, RoleTable.FilterRowSelectorCssClass), this.ResolveCssClass(null, RoleTable.FilterRowExpansionColumnCssClass));

            writer.WriteStartElement("apply-templates", XslNamespace);
            writer.WriteAttributeString("select", "Items");
            writer.WriteAttributeString("mode", "FilterButtonLeft");
            writer.WriteEndElement();//<xsl:apply-templates select="Items" mode="FilterButtonLeft" />
            writer.WriteRaw("</tr>");

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Items are matched in mode FilterButtonLeft and passed on to each Item, unless a
        /// BeforeFilterItemApplyTemplate handler sets Cancel and writes its own content.
        /// </summary>
        void CreateItemsTemplates(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", XslNamespace);
            writer.WriteAttributeString("match", "Items");
            writer.WriteAttributeString("mode", "FilterButtonLeft");

            if (!this.OnBeforeFilterItemApplyTemplate(writer))
            {
                writer.WriteStartElement("apply-templates", XslNamespace);
                writer.WriteAttributeString("select", "Item");
                writer.WriteAttributeString("mode", "FilterButtonLeft");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Creates the xsl template that will generate the html for the filter item (Method overload for the event)
        /// </summary>
        /// <param name="writer"></param>
        void CreateItemTemplates(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", XslNamespace);
            writer.WriteAttributeString("match", "Item");
            writer.WriteAttributeString("mode", "FilterButtonLeft");
            this.CreateFilterItemXml(writer);
            writer.WriteEndElement();//</xsl:template>
        }

        /// <summary>
        /// Creates the xsl template that will generate the html for the filter item
        /// </summary>
        /// <param name="writer"></param>
        private void CreateFilterItemXml(XmlTextWriter writer)
        {           
            // One TD per item: the when branch renders an enabled cell with the button and value,
            // the otherwise branch an empty cell carrying the disabled class.
            string button_class = this.ResolveCssClass(this.FilterButtonCssClass, RoleTable.FilterButtonCssClass);

            writer.WriteStartElement("choose", XslNamespace);
                writer.WriteStartElement("when", XslNamespace);
                    writer.WriteAttributeString("test", "@filterEnabled!='False'");
                        writer.WriteRaw("<td style=\"overflow:hidden; white-space: nowrap; \" >");

                        // In XSLT, xsl:attribute adds to the element most recently opened only
                        // until child content is written, so class, style and id must all come
                        // before the raw button below.
                        writer.WriteStartElement("if", XslNamespace);//test="@class">
                        writer.WriteAttributeString("test", "@class");
                            writer.WriteStartElement("attribute", XslNamespace);//name="class">
                            writer.WriteAttributeString("name", "class");
                                writer.WriteStartElement("value-of", XslNamespace);//select="@class" />
                                writer.WriteAttributeString("select", "@class");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();

                        writer.WriteStartElement("if", XslNamespace);//<xsl:if test="@style">
                        writer.WriteAttributeString("test", "@style");
                            writer.WriteStartElement("attribute", XslNamespace);//<xsl:attribute name="style">
                            writer.WriteAttributeString("name", "style");
                                writer.WriteStartElement("value-of", XslNamespace);//<xsl:value-of select="@style" />
                                writer.WriteAttributeString("select", "@style");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();

                        writer.WriteStartElement("if", XslNamespace);//<xsl:if test="@id">
                        writer.WriteAttributeString("test", "@id");
                            writer.WriteStartElement("attribute", XslNamespace);//<xsl:attribute name="id">
                            writer.WriteAttributeString("name", "id");
                                writer.WriteStartElement("value-of", XslNamespace);//<xsl:value-of select="@id" />
                                writer.WriteAttributeString("select", "@id");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();

                        // The title attribute from filterBtnTitle must come straight after the
                        // button opens for the same reason, before filterBtn writes the image
                        // markup.
                        writer.WriteRaw(String.Format(@"<button type=""button"" class=""{0}"" >",button_class));
                        writer.WriteStartElement("if", XslNamespace);//<xsl:if test="@filterBtnTitle">
                        writer.WriteAttributeString("test", "@filterBtnTitle");
                            writer.WriteStartElement("attribute", XslNamespace);//<xsl:attribute name="title">
                            writer.WriteAttributeString("name", "title");
                                writer.WriteStartElement("value-of", XslNamespace);//<xsl:value-of select="@filterBtnTitle" />
                                writer.WriteAttributeString("select", "@filterBtnTitle");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteStartElement("if", XslNamespace); //test="@filterBtn">
                        writer.WriteAttributeString("test", "@filterBtn");
                            writer.WriteStartElement("value-of", XslNamespace);
                            writer.WriteAttributeString("select", "@filterBtn");                            
                            writer.WriteAttributeString("disable-output-escaping", "yes");
                            writer.WriteEndElement();//<xsl:value-of select="@filterBtn" disable-output-escaping="yes" />
                        writer.WriteEndElement();//</xsl:if>
                writer.WriteRaw(String.Format(@"</button>"));

                writer.WriteRaw(String.Format(@"<span style=""DISPLAY: inline; WHITE-SPACE: nowrap"">"));
                // With the IsIE flag the value and the item's own content are alternatives inside
                // choose/when/otherwise; otherwise an xsl:if writes the value when present and the
                // item content always follows it.
                if (!this.ControlRunBot.UserAgent.IsIE)
                {
                    writer.WriteStartElement("if", XslNamespace);
                }
                else
                {
                    writer.WriteStartElement("choose", XslNamespace);
                    writer.WriteStartElement("when", XslNamespace);                    
                }
                writer.WriteAttributeString("test", "@filterValue");
                writer.WriteStartElement("value-of", XslNamespace);//<xsl:value-of select="@filterValue" />
                writer.WriteAttributeString("select", "@filterValue");
                writer.WriteEndElement();//<xsl:value-of select="@filterValue" />
                // Closes the xsl:if, or the xsl:when when the IsIE flag is set.
                writer.WriteEndElement();//</xsl:if>
                // In IE the value is rendered inside a choose, with the default item as the alternative.
                if (this.ControlRunBot.UserAgent.IsIE)
                    writer.WriteStartElement("otherwise", XslNamespace);

                this.CreateRegularGirdItem(writer);

                if (this.ControlRunBot.UserAgent.IsIE)
                {
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }   
                writer.WriteRaw(String.Format(@"</span>")); //<span>

                writer.WriteRaw("</td>");
            writer.WriteEndElement();//<xsl:when test="@filterEnabled!='False'>
            // Disabled cells have no button; the class is the item's class plus the disabled CSS
            // when both exist, or the disabled CSS alone.
            writer.WriteStartElement("otherwise", XslNamespace);//end of the cell choose
                writer.WriteRaw("<td>");
                writer.WriteStartElement("if", XslNamespace);//test="@filterDisabledCSS">
                writer.WriteAttributeString("test", "@filterDisabledCSS");
                        writer.WriteStartElement("attribute", XslNamespace);//name="class">
                        writer.WriteAttributeString("name", "class");
                            writer.WriteStartElement("choose", XslNamespace);

                                writer.WriteStartElement("when", XslNamespace);
                                writer.WriteAttributeString("test", "@class");

                                    writer.WriteStartElement("value-of", XslNamespace);
                                    writer.WriteAttributeString("select", "concat(@class, ' ', @filterDisabledCSS)");
                                writer.WriteEndElement();
                                writer.WriteEndElement();

                                writer.WriteStartElement("otherwise", XslNamespace);
                                    writer.WriteStartElement("value-of", XslNamespace);
                                    writer.WriteAttributeString("select", "@filterDisabledCSS");
                                    writer.WriteEndElement();
                                writer.WriteEndElement();
                            writer.WriteEndElement();

                        writer.WriteEndElement();
                    writer.WriteEndElement();
                writer.WriteRaw("</td>");
            writer.WriteEndElement();//end of the xsl:otherwise
        writer.WriteEndElement();//end of the cell choose
        }

        /// <summary>
        /// Writes default template to render filter item
        /// </summary>
        /// <param name="writer"></param>
        private void CreateRegularGirdItem(XmlTextWriter writer)
        {
            // Writes the Item node's text content unescaped, so markup in the item is emitted as
            // markup.
            writer.WriteStartElement("value-of", XslNamespace);
            writer.WriteAttributeString("select", ".");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteEndElement();
        }
        #endregion // XSLT

        #region AuxilaryMethods

        /// <summary>
        /// Looks up "LS_FilterRule_" plus the enum member name and falls back to the bare name when
        /// no localized string exists.
        /// </summary>
        private string GetCultureInvarianteRuleString(Type type, int rule)
        {
            string str = SR.GetString("LS_FilterRule_" + System.Enum.GetName(type, rule));
            if (string.IsNullOrEmpty(str))
            {
                str = System.Enum.GetName(type, rule);
            }
            return str;
        }

        /// <summary>
        /// Same lookup for a name that is not an enum member, such as "Indeterminate".
        /// </summary>
        private string GetCultureInvarianteRuleString(string name)
        {
            string str = SR.GetString("LS_FilterRule_" + name);
            if (string.IsNullOrEmpty(str))
            {
                str = name;
            }
            return str;
        }

#endregion //Auxiliary Methods

        #region DropDowns

        /// <summary>
        /// Renders html for the numeric filtering drop down 
        /// </summary>
        /// <param name="writer"></param>
        private void RenderNumericRuleDropDown(HtmlTextWriter writer)
        {
            // A hidden div (id ClientID + "_NumericRuleDropDown") holds a UL with one LI per enum
            // value. Each LI carries an mkr of name + "_item" and a val of the integer value, e.g.
            // a member N with value 3 gives "N_item" and "3", and shows the localized rule name.
            string DDCss = this.ResolveCssClass(this.FilterRuleDropDownCssClass, RoleTable.FilterRuleDropDownCssClass);
            string DDItemCss = this.ResolveCssClass(this.FilterRuleDropDownItemCssClass, RoleTable.FilterRuleDropDownItemCssClass);

            writer.Write("<div id=\"" + Grid.ClientID + "_NumericRuleDropDown" + "\" class=\"" + DDCss + "\""
                        + " style=\"display:none; visibility: hidden; overflow:auto;\" >");
            writer.Write("<ul id=\"" + Grid.ClientID + "_NumericRuleDropDown_UL" + "\" style=\"margin: 0pt; padding: 0pt; margin-left:0px; list-style-type: none; list-style-image: none; list-style-position: outside; overflow:hidden; \">");
            foreach (NumericFilterRules rule in Enum.GetValues(typeof(NumericFilterRules)))
            {
                string attr = this.Grid.RunBot.GetXAttributeString("mkr", System.Enum.GetName(typeof(NumericFilterRules), rule) + "_item", "val", ((int)rule).ToString());
                writer.Write("<li " + attr + " class=\"" + DDItemCss + "\" > ");
                writer.Write(GetCultureInvarianteRuleString(typeof(NumericFilterRules), (int)rule));
                writer.Write("</li>");
            }
            writer.Write("</ul>");
            writer.Write("</div>");
        }

        /// <summary>
        /// Renders html for the string filtering drop down 
        /// </summary>
        /// <param name="writer"></param>
        private void RenderStringRuleDropDown(HtmlTextWriter writer)
        {
            // Same structure as the numeric list, with the "_TextRuleDropDown" ids and
            // TextFilterRules values.
            string DDCss = this.ResolveCssClass(this.FilterRuleDropDownCssClass, RoleTable.FilterRuleDropDownCssClass);
            string DDItemCss = this.ResolveCssClass(this.FilterRuleDropDownItemCssClass, RoleTable.FilterRuleDropDownItemCssClass);

            writer.Write("<div id=\"" + Grid.ClientID + "_TextRuleDropDown" + "\" class=\"" + DDCss + "\""
                        + " style=\"display:none; visibility: hidden; overflow:auto;\" >");
            writer.Write("<ul id=\"" + Grid.ClientID + "_TextRuleDropDown_UL" + "\" style=\"margin: 0pt; padding: 0pt; margin-left:0px; list-style-type: none; list-style-image: none; list-style-position: outside; overflow:hidden; \">");
            foreach (TextFilterRules rule in Enum.GetValues(typeof(TextFilterRules)))
            {
                string attr = this.Grid.RunBot.GetXAttributeString("mkr", System.Enum.GetName(typeof(TextFilterRules), rule) + "_item", "val", ((int)rule).ToString());
                writer.Write("<li " + attr + " class=\"" + DDItemCss + "\" > ");
                writer.Write(GetCultureInvarianteRuleString(typeof(TextFilterRules), (int)rule));
                writer.Write("</li>");
            }
            writer.Write("</ul>");
            writer.Write("</div>");
        }

        /// <summary>
        /// Renders html for the datetime filtering drop down 
        /// </summary>
        /// <param name="writer"></param>
        private void RenderDateTimeRuleDropDown(HtmlTextWriter writer)
        {
            // Same structure, with the "_DateTimeRuleDropDown" ids and DateTimeFilterRules values.
            string DDCss = this.ResolveCssClass(this.FilterRuleDropDownCssClass, RoleTable.FilterRuleDropDownCssClass);
            string DDItemCss = this.ResolveCssClass(this.FilterRuleDropDownItemCssClass, RoleTable.FilterRuleDropDownItemCssClass);

            writer.Write("<div id=\"" + Grid.ClientID + "_DateTimeRuleDropDown" + "\" class=\"" + DDCss + "\""
                        + " style=\"display:none; visibility: hidden; overflow:auto;\" >");
            writer.Write("<ul id=\"" + Grid.ClientID + "_DateTimeRuleDropDown_UL" + "\" style=\"margin: 0pt; padding: 0pt; margin-left:0px; list-style-type: none; list-style-image: none; list-style-position: outside; overflow:hidden; \">");
            foreach (DateTimeFilterRules rule in Enum.GetValues(typeof(DateTimeFilterRules)))
            {
                string attr = this.Grid.RunBot.GetXAttributeString("mkr", System.Enum.GetName(typeof(DateTimeFilterRules), rule) + "_item", "val", ((int)rule).ToString());
                writer.Write("<li " + attr + " class=\"" + DDItemCss + "\" > ");
                writer.Write(GetCultureInvarianteRuleString(typeof(DateTimeFilterRules), (int)rule));
                writer.Write("</li>");
            }
            writer.Write("</ul>");
            writer.Write("</div>");
        }

        /// <summary>
        /// Renders html for the boolean filtering drop down.
        /// </summary>
        /// <param name="writer">The writer.</param>
        private void RenderBooleanRuleDropDown(HtmlTextWriter writer)
        {
            // Same structure, with the "_BooleanRuleDropDown" ids and BooleanFilterRules values.
            string DDCss = this.ResolveCssClass(this.FilterRuleDropDownCssClass, RoleTable.FilterRuleDropDownCssClass);
            string DDItemCss = this.ResolveCssClass(this.FilterRuleDropDownItemCssClass, RoleTable.FilterRuleDropDownItemCssClass);

            writer.Write("<div id=\"" + Grid.ClientID + "_BooleanRuleDropDown" + "\" class=\"" + DDCss + "\""
                        + " style=\"display:none; visibility: hidden; overflow:auto;\" >");
            writer.Write("<ul id=\"" + Grid.ClientID + "_BooleanRuleDropDown_UL" + "\" style=\"margin: 0pt; padding: 0pt; margin-left:0px; list-style-type: none; list-style-image: none; list-style-position: outside; overflow:hidden; \">");
            foreach (BooleanFilterRules rule in Enum.GetValues(typeof(BooleanFilterRules)))
            {
                string attr = this.Grid.RunBot.GetXAttributeString("mkr", System.Enum.GetName(typeof(BooleanFilterRules), rule) + "_item", "val", ((int)rule).ToString());
                writer.Write("<li " + attr + " class=\"" + DDItemCss + "\" > ");
                // IsNull is labelled with the "Indeterminate" string, matching the tooltip
                // PreRender gives an IsNull boolean filter.
                if (rule == BooleanFilterRules.IsNull)
                {
                    writer.Write(GetCultureInvarianteRuleString("Indeterminate"));
                }
                else
                {
                    writer.Write(GetCultureInvarianteRuleString(typeof(BooleanFilterRules), (int)rule));
                }
                writer.Write("</li>");
            }
            writer.Write("</ul>");
            writer.Write("</div>");
        }

        #endregion

        #endregion

        #region ClientEvents

        /// <summary>
        /// Gets the client events container.
        /// </summary>
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public FilteringClientEvents FilteringClientEvents
        {
            // Created by CreateClientEvents, so the cast holds unless that override changes.
            get { return base.ClientEvents as FilteringClientEvents; }
        }

        /// <summary>
        /// Creates the client events container.
        /// </summary>
        /// <returns>The client events container.</returns>
        protected override Framework.ClientEventsBase CreateClientEvents()
        {
            return new FilteringClientEvents(this.Grid, this, true);
        }


        /// <summary>
        /// Fires when data is about to be filterd.
        /// </summary>
        [LocalizedDescription("LD_E_DataFiltering")]
        [Browsable(false)]
        public event DataFilteringHandler DataFiltering
        {
            // Handlers are stored on the grid under EventDataFilteringID, which is where
            // HasDataFilteringHandled and CopyTo look for them.
            add { this.Grid.DataFiltering += value; }
            remove { this.Grid.DataFiltering -= value; }
        }

        /// <summary>
        /// Returns boolean value true if event has any handlers.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDataFilteringHandled
        {
            get { return this.Grid.GridEvents[WebDataGrid.EventDataFilteringID] != null; }
        }

        /// <summary>
        /// Raises DataFiltering event.
        /// </summary>
        /// <returns>Whether filter should be cancelled.</returns>
        public bool OnDataFiltering()
        {
            // Returns the handler's Cancel flag, or false with no handler; ApplyFilter stops when
            // this is true.
            if (this.HasDataFilteringHandled)
            {
                FilteringEventArgs e = new FilteringEventArgs(this.ColumnFilters);
                ((DataFilteringHandler)this.Grid.GridEvents[WebDataGrid.EventDataFilteringID]).Invoke(this.Grid, e);
                return e.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Fires when data is filtered.
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_E_DataFiltered")]
        public event DataFilteredHandler DataFiltered
        {
            add { this.Grid.DataFiltered += value; }
            remove { this.Grid.DataFiltered -= value; }
        }

        /// <summary>
        /// Returns boolean value true if event has any handlers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasDataFilteredHandled
        {
            get { return this.Grid.GridEvents[WebDataGrid.EventDataFilteredID] != null; }
        }

        /// <summary>
        /// Raises DataFiltered event.
        /// </summary>
        public void OnDataFiltered()
        {
            // Raised by ApplyFilter only after the rebind, with the same ColumnFilters collection.
            if (this.HasDataFilteredHandled)
            {
                FilteredEventArgs e = new FilteredEventArgs(this.ColumnFilters);
                ((DataFilteredHandler)this.Grid.GridEvents[WebDataGrid.EventDataFilteredID]).Invoke(this.Grid, e);
            }
        }


        /// <summary>
        /// Fires before the html for the filter item containing the filter button and the value is updated in the xslt.
        /// This event prevents the rendering of the regular GridItem.
        /// </summary>
        public event GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler BeforeFilterItemApplyTemplate;

        /// <summary>
        /// Returns boolean value true if event has any handlers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool BeforeFilterItemApplyTemplateHandled
        {
            get { return this.BeforeFilterItemApplyTemplate != null; }
        }

        /// <summary>
        /// Raises BeforeFilterItemApplyTemplate event.
        /// </summary>
        /// <param name="writer">The writer used to write the xsL.</param>
        /// <returns>Whether cell bg template should be applied or not. Default - true.</returns>
        public bool OnBeforeFilterItemApplyTemplate(XmlTextWriter writer)
        {
            // Returns the handler's Cancel; true suppresses the default apply-templates for Item
            // in CreateItemsTemplates.
            if (this.BeforeFilterItemApplyTemplateHandled)
            {
                XslRenderingEventArgs xslEventArgs = new XslRenderingEventArgs(writer);
                this.BeforeFilterItemApplyTemplate(this, xslEventArgs);
                return xslEventArgs.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Fires before the match template for the filter item containing the filter button and the value is updated in the xslt.
        /// The difference of the other event is that this event is fired only in case when the cell has a filter while
        /// the BeforeFilterItemApplyTemplate type is fired for all the cells even if it doesn't have a filter item.
        /// </summary>
        public event GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler BeforeFilterItemMatchTemplate;

        /// <summary>
        /// Returns boolean value true if event has any handlers.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BeforeFilterItemMatchTemplateHandled
        {
            get { return this.BeforeFilterItemMatchTemplate != null; }
        }

        /// <summary>
        /// Raises BeforeFilterItemMatchTemplate event.
        /// </summary>
        /// <param name="writer">The writer used to write the xsL.</param>
        /// <param name="renderFilterItemXml">A reference to a method CreatefilterItemXml which generates the filter item but is protected </param>
        /// <returns>Whether cell bg template should be applied or not. Default - true.</returns>
        public bool OnBeforeFilterItemMatchTemplate(XmlTextWriter writer, GridBehaviorEvents.RenderFilterItemXml renderFilterItemXml)
        {
            // Returns the handler's Cancel; true makes BehaviorEvents_CreateCustomTemplates skip
            // the default Item template.
            if (this.BeforeFilterItemMatchTemplateHandled)
            {
                FilterItemMatchTemplateEventArgs e = new FilterItemMatchTemplateEventArgs(writer, renderFilterItemXml);
                this.BeforeFilterItemMatchTemplate(this, e);
                return e.Cancel;
            }
            return false;
        }

        public event GridBehaviorEvents.FilterItemXmlAttributesHandler FilterItemXmlAttributes;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool FilterItemXmlAttributesHandled
        {
            get { return this.FilterItemXmlAttributes != null; }
        }
        /// <summary>
        /// Called once per filter cell at the end of PreRender's attribute pass.
        /// </summary>
        public void OnFilterItemXmlAttributes(GridRecordItem item)
        {
            if (this.FilterItemXmlAttributesHandled)
            {
                this.FilterItemXmlAttributes(this, item);
            }
        }


        #endregion


        #region IScrollbarIntersection Implementation
        bool IScrollbarIntersection.HasTopScrollbarIntersection
        {
            get
            {
                // A top intersection is shown only for an enabled behavior with Top alignment;
                // HasBottomScrollbarIntersection below mirrors this for Bottom.
                if (Enabled && this.Alignment == FilteringAlignment.Top)
                    return true;
                else
                    return false;
            }
        }

        string IScrollbarIntersection.TopScrollbarIntersectionCss
        {
            get
            {
                // The FilteringCssClass role joined with the FilterScrollbarIntersection role; the
                // bottom version gives the same string.
                return this.ResolveCssClass(null, RoleTable.FilteringCssClass) + " " + this.ResolveCssClass(null, RoleTable.FilterScrollbarIntersection);
            }
        }

        bool IScrollbarIntersection.HasBottomScrollbarIntersection
        {
            get
            {
                if (Enabled && this.Alignment == FilteringAlignment.Bottom)
                    return true;
                else
                    return false;
            }
        }

        string IScrollbarIntersection.BottomScrollbarIntersectionCss
        {
            get
            {
                return this.ResolveCssClass(null, RoleTable.FilteringCssClass) + " " + this.ResolveCssClass(null, RoleTable.FilterScrollbarIntersection);
            }
        }

        string IScrollbarIntersection.BottomIntersectionHTML
        {
            get
            {
                // The intersection row is hidden with the same style the filter row gets when
                // Visibility is Hidden, so the two stay in step.
                string fir = "";//filter intercection visibility 
                if (this.Visibility == FilteringVisibility.Hidden)
                {
                    fir = "display: none; visibility: hidden";
                }
                return String.Format("<tr {0} style=\"{1}\"><td class=\"{2}\">&nbsp;</td></tr>"
                        , this.Grid.RunBot.GetXAttributeString("mkr", "filterInter")
                        , fir
                        , ((IScrollbarIntersection)this).BottomScrollbarIntersectionCss);
            }
        }

        string IScrollbarIntersection.TopIntersectionHTML
        {
            get
            {
                string fir = "";//filter intercection visibility 
                if (this.Visibility == FilteringVisibility.Hidden)
                {
                    fir = "display: none; visibility: hidden";
                }
                return String.Format("<tr {0} style=\"{1}\"><td class=\"{2}\">&nbsp;</td></tr>"
                        , this.Grid.RunBot.GetXAttributeString("mkr", "filterInter")
                        , fir
                        , ((IScrollbarIntersection)this).TopScrollbarIntersectionCss);
            }
        }

        #endregion

        #region IClearBehaviorColumnInfo Implementation
        /// <summary>
        /// Clears all column info (overrides DontClearColumnsCollectionAttribute).
        /// </summary>
        public void ClearBehaviorColumnInfo()
        {
            // Only the filters are cleared; column settings are kept.
            this.ColumnFilters.Clear();
        }
        #endregion

        #region ICloneable Implementation

        public override object Clone()
        {
            // The clone starts with no expression, no old expression and not filtered, so it binds
            // as unfiltered until its own filters are applied. Column settings and filters are
            // copied item by item as clones.
            Filtering f = (Filtering)base.Clone();
            f.ViewState[Filtering.EXPRESSION] = "";
            f.ViewState[Filtering.OLDEXPRESSION] = "";
            f.ViewState[Filtering.FILTERAPPLIED] = false;

            if (this.HasColumnSettings && this.ColumnSettings.Count > 0)
            {
                int count = this.ColumnSettings.Count;
                for (int i = 0; i < count; i++)
                {
                    ((ColumnSettingCollection)f.ColumnSettings).Add((ColumnSetting)this.ColumnSettings[i].Clone());
                }
            }

            if (this._columnFilters != null && this._columnFilters.Count > 0)
            {
                int count = this.ColumnFilters.Count;
                for (int i = 0; i < count; i++)
                {
                    f.ColumnFilters.Add((ColumnFilter)this.ColumnFilters[i].Clone());
                }
            }
            return f;
        }

        /// <summary>
        /// Resets the same three view-state entries as Clone, copies settings and filters only when
        /// deep is true, and adds this grid's DataFiltering and DataFiltered delegates to the
        /// target grid, so both grids share those handlers.
        /// </summary>
        public override void CopyTo(ObjectBase obj, bool deep)
        {
            base.CopyTo(obj, deep);
            Filtering f = (Filtering)obj;

            f.ViewState[Filtering.EXPRESSION] = "";
            f.ViewState[Filtering.OLDEXPRESSION] = "";
            f.ViewState[Filtering.FILTERAPPLIED] = false;

            if (deep)
            {
                if (this.HasColumnSettings && this.ColumnSettings.Count > 0)
                {
                    int count = this.ColumnSettings.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ((ColumnSettingCollection)f.ColumnSettings).Add((ColumnSetting)this.ColumnSettings[i].Clone());
                    }
                }

                if (this._columnFilters != null && this._columnFilters.Count > 0)
                {
                    int count = this.ColumnFilters.Count;
                    for (int i = 0; i < count; i++)
                    {
                        f.ColumnFilters.Add((ColumnFilter)this.ColumnFilters[i].Clone());
                    }
                }
            }

            if (f.Grid != null && this.Grid != null)
            {
                if (this.HasDataFilteringHandled)
                {
                    f.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteringID, this.Grid.GridEvents[WebDataGrid.EventDataFilteringID]);
                }
                if (this.HasDataFilteredHandled)
                {
                    f.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteredID, this.Grid.GridEvents[WebDataGrid.EventDataFilteredID]);
                }
            }
        }

        #endregion

        #region IInheritableBehavior
        /// <summary>
        /// Copies DataFiltering and DataFiltered handlers from a Band's behavior events or from a
        /// hierarchical grid's GridView events into this grid's event list, so ApplyFilter raises
        /// them for this grid.
        /// </summary>
        void IInheritableBehavior.CopyBandEvents(IBand band)
        {
            if (this.Grid != null)
            {
                if (band is Band)
                {
                    EventHandlerList events = (band as Band).BehaviorEvents;
                    if (events[Band.EventDataFilteringID] != null)
                    {
                        this.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteringID, events[Band.EventDataFilteringID]);
                    }
                    if (events[Band.EventDataFilteredID] != null)
                    {
                        this.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteredID, events[Band.EventDataFilteredID]);
                    }
                }
                if (band is WebHierarchicalDataGrid)
                {
                    EventHandlerList events = (band as WebHierarchicalDataGrid).GridView.GridEvents;
                    if (events[WebDataGrid.EventDataFilteringID] != null)
                    {
                        this.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteringID, events[WebDataGrid.EventDataFilteringID]);
                    }
                    if (events[WebDataGrid.EventDataFilteredID] != null)
                    {
                        this.Grid.GridEvents.AddHandler(WebDataGrid.EventDataFilteredID, events[WebDataGrid.EventDataFilteredID]);
                    }
                }
            }
        }
        #endregion
    }
}
