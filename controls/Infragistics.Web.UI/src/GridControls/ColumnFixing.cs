/*
 * Splits the grid's columns into a left-fixed section, a scrolling middle section and a
 * right-fixed section while the grid renders on the server. OnLoad registers generated CSS classes
 * and subscribes handlers to the grid's behavior events. PreRender then tags each field with a
 * fixedDir and a width value, and the XSL rendering handlers replace the default record, caption
 * and item templates with mode-specific templates that test those tags. Client actions reaching
 * OnAction add, remove or move FixedColumnInfo entries and raise FixedStateChanged. The fixed set
 * reaches the client through client-only properties, state slot 1, view state and persistence
 * settings, and OnUnload detaches each handler that OnLoad attached.
 */
namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Design;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.GridControls;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.LayoutControls;
    using Infragistics.Web.UI.EditorControls;
    using System.Reflection;
    using System.IO;
    using Infragistics.Web.UI.Framework.Behaviors;
    using System.Web.UI.Design;
    using Infragistics.Web.UI.Framework.AppStyling;
    using System.Web.UI.WebControls.WebParts;
    using Infragistics.Web.UI.Framework.Persistence;

    /// <summary>
    /// Implementation of fixed column behavior for WebDataGrid
    /// </summary>
    [LocalizedDisplayName("BHVR_ColumnFixing")]
    [LocalizedDescription("BHVRD_ColumnFixing")]
    public class ColumnFixing : GridBehavior, IColumnFixing, IBehaviorInterface, IColumnSettings, ISupportPersistence
    {
        #region Constants
        /// <summary>
        /// Short state keys for the public properties below. Each property reads its key through
        /// GetValue with a default and writes it through SetValue. FixLocation and the fixed-column
        /// list use the numeric slots 2 and 1 instead of these string keys.
        /// </summary>
        private const string SHOWLEFTSEPARATOR = "P0";
        private const string SHOWRIGHTSEPARATOR = "P1";
        private const string SHOWFIXBUTTONS = "P2";
        private const string HEADERCSSCLASS = "P3";
        private const string CELLCSSCLASS = "P4";
        private const string FOOTERCSSCLASS = "P5";
        private const string SEPARATORCSSCLASS = "P6";
        private const string AUTOADJUSTCELLS = "P7";
        private const string FIXBUTTONALIGNMENT = "P8";
        #endregion // Constants

        #region Private Fields
        /// <summary>
        /// Inline CSS for the wrapper cells that hold the scrolling section: no border, padding,
        /// margin or background, top-aligned. It is registered as a CSS class in
        /// CreateCssClassVariables and is written inline instead wherever the grid is in design
        /// mode or no session exists. The design-time scrollbar copies it with " top;" swapped for
        /// " bottom;".
        /// </summary>
        private string _stopperStyle = @"border-width: 0px !important; background-color: Transparent; padding: 0px 0px 0px 0px; margin: 0px 0px 0px 0px; background-image: none; vertical-align: top; text-align: left;";
        private string _tdStopperCssClass = "";
        private string _thStopperCssClass = "";

        /// <summary>
        /// Selector pattern with the class name as {0}. For example, the class "c1" gives "TBODY
        /// &gt; TR &gt; TD.c1". The IE6 variant below uses descendant spaces in place of child
        /// combinators, and every use picks between the two through UserAgent.IsIE6.
        /// </summary>
        private string _tdCssSelector = "TBODY > TR > TD.{0}";
        private string _tdCssSelectorIE6 = "TBODY TR TD.{0}";

        /// <summary>
        /// Marker written on the div that wraps the scrolling section of the header and of each
        /// row. The client script locates that div through this marker.
        /// </summary>
        private const string _scrollDivMarker = "unfixedDiv";
        /// <summary>
        /// Class registered as "left: 0px;" for non-IE agents only, and applied to the tables
        /// inside the scrolling div. It stays empty for IE agents.
        /// </summary>
        private string _scrollDivCssClass = "";

        /// <summary>
        /// Created lazily by the explicit IColumnSettings.ColumnSettings getter. SaveViewState
        /// checks this field directly, so a collection that was never touched saves null.
        /// </summary>
        private ColumnFixingSettings _settings;
        private FixedColumnInfoCollection _fixedColumns;
        /// <summary>
        /// Maps a column key to the name of its registered width CSS class. It is filled in
        /// PreRender on non-callback requests and kept in view state, so callbacks reuse the names
        /// from the full request.
        /// </summary>
        private Hashtable _columnWidthCssClasses;

        private const string _buttonImageUrl = "igg_Unfix.gif";
        private const string _buttonImageUrlHovered = "igg_UnfixHover.gif";
        private const string _buttonImageUrlPressed = "igg_UnfixPressed.gif";
        private GridBehaviorsImageButton _pinButton;

        private const string _buttonImagePinedUrl = "igg_Fix.gif";
        private const string _buttonImagePinedUrlHovered = "igg_FixHover.gif";
        private const string _buttonImagePinedUrlPressed = "igg_FixPressed.gif";
        private GridBehaviorsImageButton _unpinButton;

        /// <summary>
        /// Five style roles, matched by GetRoleCount returning 5. The selector of the cell role at
        /// index 1 is rebuilt in OnLoad to suit the current user agent. The roles with a null
        /// selector keep the default.
        /// </summary>
        private RoleInfo[] _roleInfos = new RoleInfo[] {
            new RoleInfo("FixedColumnHeaderCssClass", -1, null, 50),
            new RoleInfo("FixedColumnCellCssClass", -1, "TBODY." + "igg_" + 
                StyleInfoCatalog.SelectorStyleSetNamePlaceHolder + 
                "FixedColumnCellCssClass>TR>TD", 120),
            new RoleInfo("FixedColumnFooterCssClass", -1, null, 150),
            new RoleInfo("FixedColumnSeparatorCssClass", -1, null, 0),
            new RoleInfo("FixedColumnPinButtonCssClass", -1, null, 0)
        };
        /// <summary>
        /// These four fields are set by OnAction for a "FixColumn" action and read in
        /// SaveClientProperties. The last change reaches the client as fscFixed, fscKey, fscDir and
        /// fByKey.
        /// </summary>
        private bool _isFixedStateChanged;
        private FixedColumnInfo _eventColumnInfo;
        private bool _IsFixed;
        private bool _fixedByKeyboard;

        /// <summary>
        /// Merged into FixedColumns in PreRender, skipping any key already present.
        /// </summary>
        private List<FixedColumnInfo> _pendingFixedColumns;
        /// <summary>
        /// Each handler field doubles as an "already subscribed" flag. OnLoad subscribes only while
        /// its field is null, and OnUnload unsubscribes and resets it, so a repeated OnLoad never
        /// attaches a second copy.
        /// </summary>
        private GridBehaviorEvents.CreateCustomTemplateHandler _gridCreateCustomTemplates;
        private GridBehaviorEvents.RecordItemsXslRenderingHandler _gridRecordItemsXslRendering;
        private GridBehaviorEvents.CaptionXslRenderingHandler _gridCaptionXslRenderingHandler;
        private GridBehaviorEvents.CalculatingProjectedInnerTableWidthHandler _gridCalculatingProjectedInnerTableWidthHandler;
        private GridBehaviorEvents.PreRenderHandler _gridPreRenderHandler;
        private GridBehaviorEvents.BeforeOuterTableRenderHandler _gridBeforeOuterTableRenderHandler;
        private GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler _beforeFilterItemApplyTemplateHandler;
        private GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler _beforeFilterItemMatchTemplateHandler;
        private GridBehaviorEvents.FilterItemXmlAttributesHandler _filterItemXmlAttributesHandler;
        private GridBehaviorEvents.RecordsXslRenderingHandler _recordsXslRenderingHandler;
        private GridBehaviorEvents.DesignTimeHorizontalScrollbarRenderingHandler _designTimeHorizontalScrollbarRenderingHandler;
        private GridBehaviorEvents.ClientRecordTemplateRenderingEventHandler _clientRecordTemplateRenderingEvent;
        private GridBehaviorEvents.AddCellCssClassEventHandler _addCellCssClassEventHandler;
        #endregion // Private Fields

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public ColumnFixing()
        {
        }
        #endregion // Constructor

        #region Overrides
        /// <summary>
        /// Overrides Name property for the behaviors
        /// </summary>
        public override string Name
        {
            get
            {
                return "ColumnFixing";
            }
        }
        #endregion // Overrides

        #region Public Properties

        #region PinButton
        /// <summary>
        /// Gets the button displayed in the header of an unfixed column which allows the column to be pinned.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingFixButton")]
        public GridBehaviorsImageButton PinButton
        {
            get
            {
                // Created on first access. OnLoad calls InitializePinButton again, which rebuilds
                // the button against the grid's RunBot.
                if (this._pinButton == null)
                {
                    this.InitializePinButton();
                }
                return this._pinButton;
            }
        }

        /// <summary>
        /// Builds the button that is shown in headers of columns that are not fixed. Before a grid
        /// is attached, the button gets a RunBot built from the current Grid value. Once a grid
        /// exists, a new button is built on Grid.RunBot, and the alt text and the three image URLs
        /// of any earlier instance are copied into it. This way values set before OnLoad survive
        /// the rebuild. SetupDefaultImages then receives the default image names from the
        /// constants.
        /// </summary>
        private void InitializePinButton()
        {
            if (this.Grid == null)
            {
                this._pinButton = new GridBehaviorsImageButton(new RunBot(this.Grid), "", 
                    SR.GetString("LD_WDG_ColFix_PinBtnToolTip"));
            }
            else
            {
                GridBehaviorsImageButton b = new GridBehaviorsImageButton(this.Grid.RunBot, "", 
                    SR.GetString("LD_WDG_ColFix_PinBtnToolTip"));
                if (this._pinButton != null)
                {
                    b.AltText = this._pinButton.AltText;
                    b.ImageUrl = this._pinButton.ImageUrl;
                    b.HoverImageUrl = this._pinButton.HoverImageUrl;
                    b.PressedImageUrl = this._pinButton.PressedImageUrl;
                }
                this._pinButton = b;
            }
            this._pinButton.SetupDefaultImages(_buttonImageUrl, _buttonImageUrlHovered, _buttonImageUrlPressed);
        }
        #endregion // PinButton

        #region UnpinButton
        /// <summary>
        /// Gets the button displayed in the header of a fixed column which allows the column to be unpinned.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingFixButtonPinned")]
        public GridBehaviorsImageButton UnpinButton
        {
            get
            {
                if (this._unpinButton == null)
                {
                    this.InitializeUnpinButton();
                }
                return this._unpinButton;
            }
        }

        /// <summary>
        /// Mirrors InitializePinButton for the button shown in headers of fixed columns, with its
        /// own tooltip resource and the second set of default image names.
        /// </summary>
        private void InitializeUnpinButton()
        {
            if (this.Grid == null)
            {
                this._unpinButton = new GridBehaviorsImageButton(new RunBot(this.Grid), "", 
                    SR.GetString("LD_WDG_ColFix_UnpinBtnToolTip"));
            }
            else
            {
                GridBehaviorsImageButton b = new GridBehaviorsImageButton(this.Grid.RunBot, "", 
                    SR.GetString("LD_WDG_ColFix_UnpinBtnToolTip"));
                if (this._unpinButton != null)
                {
                    b.AltText = this._unpinButton.AltText;
                    b.ImageUrl = this._unpinButton.ImageUrl;
                    b.HoverImageUrl = this._unpinButton.HoverImageUrl;
                    b.PressedImageUrl = this._unpinButton.PressedImageUrl;
                }
                this._unpinButton = b;
            }
            this._unpinButton.SetupDefaultImages(_buttonImagePinedUrl, _buttonImagePinedUrlHovered, _buttonImagePinedUrlPressed);
        }
        #endregion // UnpinButton

        #region ShowLeftSeparator
        /// <summary>
        /// Gets or sets a value indicating whether a separator line should be display after the left most fixed column.
        /// </summary>
        /// <value>
        /// <b>true</b> to display a line after the left fixed column, otherwise <b>false</b>.
        /// <para/>The default value is <b>true</b>.
        /// </value>
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingShowLeftFixedColumnSeparator")]
        public bool ShowLeftSeparator
        {
            get
            {
                // Reads key P0 from the behavior's state, falling back to true when nothing was
                // stored.
                return this.GetValue(SHOWLEFTSEPARATOR, true);                
            }
            set
            {
                this.SetValue(SHOWLEFTSEPARATOR, value);
            }
        }
        #endregion // ShowLeftSeparator

        #region ShowRightSeparator
        /// <summary>
        /// Gets or sets a value indicating whether a separator line should be display before the right most fixed column.
        /// </summary>
        /// <value>
        /// <b>true</b> to display a line before the right fixed column, otherwise <b>false</b>.
        /// <para/>The default value is <b>true</b>.
        /// </value>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingShowRightFixedColumnSeparator")]
        public bool ShowRightSeparator
        {
            get
            {
                return this.GetValue(SHOWRIGHTSEPARATOR , true);
            }
            set
            {
                this.SetValue(SHOWRIGHTSEPARATOR, value);
            }
        }
        #endregion // ShowRightSeparator

        /// <summary>
        /// Determines if the column propperty should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeColumnSettings()
        {
            return true;
        }

        #region ColumnSettings
        /// <summary>
        /// Gets a collection of ColumnSettings which allow setting of properties on a column by column basis that modify the behavior of the ColumnFixing behavior.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [LocalizedDescription("LD_P_ColumnFixingSettings")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ColumnFixingSettings ColumnSettings
        {
            get
            {
                // Casts the collection created by the explicit interface getter, so this property
                // and IColumnSettings.ColumnSettings always return the same lazily created
                // instance.
                return ((IColumnSettings)this).ColumnSettings as ColumnFixingSettings;
            }
        }
        #endregion // ColumnSettings

        #region FixedColumns

        /// <summary>
        /// Gets the collection of column keys which specify the columns which are to be fixed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_P_FixedColumnInfoCollection")]
        [PersistenceIgnore()]
        public FixedColumnInfoCollection FixedColumns
        {
            get
            {
                // Created on first access with the current Grid. If Grid is still null at that
                // moment, the collection keeps that null for its lifetime.
                if (this._fixedColumns == null)
                {
                    this._fixedColumns = new FixedColumnInfoCollection(this.Grid);
                }
                return this._fixedColumns;
            }
        }
        #endregion // FixedColumns

        #region FixLocation
        /// <summary>
        /// Gets or sets a value indicating where the newly fixed cell should be placed.
        /// </summary>
        /// <value>
        /// The location where the newly fixed column should be placed.
        /// <para/>The default value is <see cref="Infragistics.Web.UI.GridControls.FixLocation.Left">FixLocation.Left</see>.
        /// </value>
        [NotifyParentProperty(true)]
        [DefaultValue(FixLocation.Left)]
        [LocalizedDescription("LD_P_ColumnFixingDefaultFixLocation")]
        public FixLocation FixLocation 
        { 
            get 
            {
                // Stored in numeric state slot 2 as an enum value, with Left as the default when
                // the slot is empty.
                return (FixLocation)this.GetValue(2, FixLocation.Left);
            } 
            set 
            {
                this.SetValue(2, value);
            } 
        }
        #endregion // FixLocation

        #region ShowFixButtons
        /// <summary>
        /// Gets or sets a value indicating whether a fix and unfix button will be displayed in header of columns.
        /// </summary>
        /// <value>
        /// The fix and unfix button will be displayed in column header if set to <b>true</b>, otherwise <b>false</b>.
        /// <para/>The default value is <b>true</b>.
        /// </value>
        [LocalizedDescription("LD_P_ColumnFixingShowFixButtons")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool ShowFixButtons
        {
            get
            {
                return this.GetValue(SHOWFIXBUTTONS, true);
            }
            set
            {
                this.SetValue(SHOWFIXBUTTONS, value);
            }
        }
        #endregion // ShowFixButtons

        #region AutoAdjustCells
        /// <summary>
        /// Gets or sets a value indicating whether cells in fixed columns will auto adjust height to match height of cells in unfixed columns in the same row.
        /// </summary>
        /// <value>
        /// Cells in fixed columns will auto adjust height to match height of cells in unfixed columns in the same row if <b>True</b>, otherwise false.
        /// <para/>The default value is <b>false</b>.
        /// </value>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ColumnFixingAutoAdjust")]
        public bool AutoAdjustCells
        {
            get
            {
                return this.GetValue(AUTOADJUSTCELLS, false);
            }
            set
            {
                this.SetValue(AUTOADJUSTCELLS, value);
            }
        }
        #endregion // AutoAdjustCells

        #region FixButtonAlignment
        /// <summary>
        /// Gets or sets the horizontal alignment of the column fix/unfix buttons.
        /// </summary>
        /// <value>
        /// <see cref="HeaderButtonAlignment.Left"/> to position the button to the left of the column caption.
        /// <para/><see cref="HeaderButtonAlignment.Right"/> to position the button to the right of the column caption.
        /// <para/>The default value is <b>HeaderButtonAlignment.Right</b>.
        /// </value>
        [LocalizedDescription("LD_P_CFixS_ButtonAlignment")]
        [NotifyParentProperty(true)]
        [DefaultValue(HeaderButtonAlignment.Right)]
        public HeaderButtonAlignment FixButtonAlignment
        {
            get
            {
                return (HeaderButtonAlignment)this.GetValue(FIXBUTTONALIGNMENT, HeaderButtonAlignment.Right);
            }
            set
            {
                this.SetValue(FIXBUTTONALIGNMENT, value);
            }
        }
        #endregion // FixButtonAlignment

        #region SeparatorCssClass
        /// <summary>
        /// Gets or sets the css class name to apply to be used to render the separator line to the left of the right most fixed column.
        /// </summary>
        /// <value>
        /// The css class name to use when rendering the separator line to the left of the right most fixed column.
        /// <para/>The default value is <b>''</b>.
        /// </value>
        [LocalizedDescription("LD_P_ColumnFixingSeparatorCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        public string SeparatorCssClass
        {
            get
            {
                return this.GetValue(SEPARATORCSSCLASS, "");
            }
            set
            {
                this.SetValue(SEPARATORCSSCLASS, value);
            }
        }
        #endregion // SeparatorCssClass

        #region HeaderCssClass
        /// <summary>
        /// Gets or sets the css class name to apply to header cells of fixed columns.
        /// </summary>
        /// <value>
        /// The css class name used to render header cells of fixed columns.
        /// <para/>The default value is <b>''</b>.
        /// </value>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_ColumnFixingHeaderCssClass")]
        public string HeaderCssClass
        {
            get
            {
                return this.GetValue(HEADERCSSCLASS, "");
            }
            set
            {
                this.SetValue(HEADERCSSCLASS, value);
            }
        }
        #endregion // HeaderCssClass

        #region FooterCssClass

        /// <summary>
        /// Gets or sets the css class name to apply to footer cells of fixed columns.
        /// </summary>
        /// <value>
        /// The css class name used to render footer cells of fixed columns.
        /// <para/>The default value is <b>''</b>.
        /// </value>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingFooterCssClass")]
        public string FooterCssClass 
        { 
            get
            {
                return this.GetValue(FOOTERCSSCLASS, "");
            }
            set
            {
                this.SetValue(FOOTERCSSCLASS, value);
            }
        } 

        #endregion // FooterCssClass

        #region CellCssClass
        /// <summary>
        /// Gets or sets the css class name to apply to cell of fixed columns.
        /// </summary>
        /// <value>
        /// The css class name used to render cells of fixed columns.
        /// <para/>The default value is <b>''</b>.
        /// </value>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_P_ColumnFixingCellCssClass")]
        public string CellCssClass 
        { 
            get
            {
                return this.GetValue(CELLCSSCLASS, "");
            }
            set
            {
                this.SetValue(CELLCSSCLASS, value);
            }
        }
        #endregion // CellCssClass
        #endregion // Public Properties

        #region IColumnSettings implementation
        /// <summary>
        /// Lazily creates the settings collection bound to the grid.
        /// </summary>
        ColumnSettingCollection IColumnSettings.ColumnSettings
        {
            get
            {
                if (this._settings == null)
                {
                    this._settings = new ColumnFixingSettings(this.Grid);

                    // If the ViewState is already being tracked, we need to start tracking it for the settings collections too.
                    if (((IStateManager)this).IsTrackingViewState)
                        ((IStateManager)this._settings).TrackViewState();
                }

                return this._settings;
            }
        }

        string IColumnSettings.ItemName
        {
            get
            {
                // Display name for a single item in the column settings collection, taken from a
                // resource string.
                return SR.GetString("ColumnFixingColumnSettingName");
            }
        }
        #endregion // IColumnSettings implementation

        #region ColumnFixingClientEvents
        /// <summary>
        /// Gets an object that allows the user to register for client side events.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        public ColumnFixingClientEvents ColumnFixingClientEvents
        {
            get
            {
                return this.ClientEvents as ColumnFixingClientEvents;
            }
        }
        #endregion // ColumnFixingClientEvents

        #region CreateClientEvents
        /// <summary>
        /// Creates the object that holds the client side events of the behavior.
        /// </summary>
        /// <returns></returns>
        protected override ClientEventsBase CreateClientEvents()
        {
            // The third argument is passed through as true. The resulting object is what
            // ColumnFixingClientEvents exposes after casting.
            return new ColumnFixingClientEvents(this.Grid, this, true);
        }
        #endregion // CreateClientEvents

        #region RegisterScripts
        /// <summary>
        /// Registers any of the client side script files that are required to process the client side events.
        /// </summary>
        /// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);
            // Adds the column-fixing client script after the base references, resolved from the
            // grid's embedded script resources.
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridColumnFixing.js"));
        }
        #endregion // RegisterScripts

        #region OnLoad
        /// <summary>
        /// Method that fires on the OnLoad event of the behavior.  It is responsible for setting 
        /// new styling things like the divs used for stopping cells and hooking event handlers.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            // Builds the selector for the fixed-cell role. Without IE6, the format gives
            // "TBODY.igg_<set>FixedColumnCellCssClass>TR>TD". With IE6, {1} becomes "IE6" and {2}
            // becomes a space, giving "TBODY.igg_<set>FixedColumnCellCssClassIE6 TR TD". Here
            // <set> stands for the style set placeholder that StyleInfoCatalog defines.
            string ie6Modificator = (this.Grid.RunBot.UserAgent.IsIE6 ? "IE6" : string.Empty);
            string selectorPattern = (this.Grid.RunBot.UserAgent.IsIE6 ? " " : ">");
            string ccsSuffix = "TBODY.{0}FixedColumnCellCssClass{1}{2}" + "TR{2}TD";
            this._roleInfos[1].Selector = string.Format(ccsSuffix, "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, ie6Modificator, selectorPattern);

            // Rebuilds both buttons now that Grid and its RunBot are available. Property values
            // already set on the buttons are copied across.
            this.InitializePinButton();
            this.InitializeUnpinButton();

            // On a callback, the CSS class names are normally restored by LoadViewState, so they
            // are registered again only on full requests. They are also registered when the view
            // state held no width table.
            if (!this.Grid.RunBot.IsCallback || this._columnWidthCssClasses == null)
            {
                CreateCssClassVariables();
            }
            // Subscriptions follow. The grid raises these events while it builds its XSL and HTML,
            // so every replacement template below depends on these handlers being attached before
            // rendering starts.
            if (this._gridPreRenderHandler == null)
            {
                this._gridPreRenderHandler = new GridBehaviorEvents.PreRenderHandler(this.BehaviorEvents_PreRender);
                this.Grid.BehaviorEvents.PreRender += this._gridPreRenderHandler;
            }
            if (this._gridRecordItemsXslRendering == null)
            {
                this._gridRecordItemsXslRendering = new GridBehaviorEvents.RecordItemsXslRenderingHandler(this.BehaviorEvents_RecordItemsXslRendering);
                this.Grid.BehaviorEvents.RecordItemsXslRendering += this._gridRecordItemsXslRendering;
            }
            if (this._gridCreateCustomTemplates == null)
            {
                this._gridCreateCustomTemplates = new GridBehaviorEvents.CreateCustomTemplateHandler(this.BehaviorEvents_CreateCustomTemplates);
                this.Grid.BehaviorEvents.CreateCustomTemplates += this._gridCreateCustomTemplates;
            }
            if (_gridCaptionXslRenderingHandler == null)
            {
                _gridCaptionXslRenderingHandler = new GridBehaviorEvents.CaptionXslRenderingHandler(BehaviorEvents_CaptionXslRendering);
                Grid.BehaviorEvents.CaptionXslRendering += _gridCaptionXslRenderingHandler;
            }
            if (_gridCalculatingProjectedInnerTableWidthHandler == null)
            {
                _gridCalculatingProjectedInnerTableWidthHandler = 
                    new GridBehaviorEvents.CalculatingProjectedInnerTableWidthHandler(BehaviorEvents_CalculatingProjectedInnerTableWidth);
                Grid.BehaviorEvents.CalculatingProjectedInnerTableWidth += this._gridCalculatingProjectedInnerTableWidthHandler;
            }
            if (_gridBeforeOuterTableRenderHandler == null)
            {
                _gridBeforeOuterTableRenderHandler = new GridBehaviorEvents.BeforeOuterTableRenderHandler(BehaviorEvents_BeforeOuterTableRender);
                Grid.BehaviorEvents.BeforeOuterTableRender += _gridBeforeOuterTableRenderHandler;
            }
            if (_recordsXslRenderingHandler == null)
            {
                _recordsXslRenderingHandler = new GridBehaviorEvents.RecordsXslRenderingHandler(BehaviorEvents_RecordsXslRendering);
                Grid.BehaviorEvents.RecordsXslRendering += _recordsXslRenderingHandler;
            }

            if (_designTimeHorizontalScrollbarRenderingHandler == null)
            {
                this._designTimeHorizontalScrollbarRenderingHandler = new 
                    GridBehaviorEvents.DesignTimeHorizontalScrollbarRenderingHandler(BehaviorEvents_DesignTimeHorizontalScrollbarRendering);
                this.Grid.BehaviorEvents.DesignTimeHorizontalScrollbarRendering += this._designTimeHorizontalScrollbarRenderingHandler;
            }
            if (this._clientRecordTemplateRenderingEvent == null)
            {
                this._clientRecordTemplateRenderingEvent = new GridBehaviorEvents.ClientRecordTemplateRenderingEventHandler(BehaviorEvents_ClientRecordTemplateRendering);
                this.Grid.BehaviorEvents.ClientRecordTemplateRendering += this._clientRecordTemplateRenderingEvent;
            }
            if (this._addCellCssClassEventHandler == null)
            {
                this._addCellCssClassEventHandler = new GridBehaviorEvents.AddCellCssClassEventHandler(BehaviorEvents_AddCellCssClass);
                this.Grid.BehaviorEvents.AddCellCssClass += this._addCellCssClassEventHandler;
            }
            // Filtering behaviors may sit inside behavior containers, so the filter-row handlers
            // are attached by a recursive walk of the grid's behaviors.
            this.AttachFilteringEventHandler(this.Grid.Behaviors);
        }

        /// <summary>
        /// Appends the resolved fixed-cell class to the class list the grid is building for a cell.
        /// A single space separates it from existing text: "a" becomes "a b". Nothing is appended
        /// when the resolved class is empty.
        /// </summary>
        private void BehaviorEvents_AddCellCssClass(object sender, StringBuilderEventArgs e)
        {
            string userCellCss = this.ResolveCssClass(CellCssClass,
                        (int)CssLinkCatalog.RILocation.FixedCells);
            if (!string.IsNullOrEmpty(userCellCss))
            {
                if (string.IsNullOrEmpty(e.StrBuilder.ToString()) == false)
                {
                    e.StrBuilder.Append(" ");
                }
                e.StrBuilder.Append(userCellCss);
            }
        }

        /// <summary>
        /// Builds the client-side row template. It cancels the grid's default template and writes
        /// three parts in a fixed order: left-fixed cells, a wrapper cell holding the scrolling
        /// cells, and right-fixed cells. The order of the fields does not change that layout. For
        /// example, with 6 fields and 2 of them fixed, the wrapper cell gets colspan 4 and contains
        /// a marked div, a table and a tbody row holding the 4 unfixed cell templates.
        /// </summary>
        private void BehaviorEvents_ClientRecordTemplateRendering(object sender, ClientRecordTemplateRenderingEventArgs e)
        {
            e.Cancel = true;

            StringBuilder fixedLeftSB = new StringBuilder();
            StringBuilder fixedRightSB = new StringBuilder();
            StringBuilder unfixedSB = new StringBuilder();

            int totalUnfixedFields = 0;
            // The colspan counts every grid field minus every fixed column. When that difference
            // is 0 or less, no wrapper is opened and the matching close below is skipped too.
            totalUnfixedFields = this.Grid.Fields.Count - this.FixedColumns.Count;

            if (totalUnfixedFields > 0)
            {
                // The stopper appearance is inline style in design mode or without a session.
                // Otherwise it is the registered class, because registered classes are only used
                // in that case.
                unfixedSB.Append(string.Format("<td colspan=\"{0}\" {1}>", totalUnfixedFields,
                    this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null ?
                    "style=\"" + this._stopperStyle + "\"" :
                    "class=\"" + this._tdStopperCssClass + "\""));

                unfixedSB.Append(GenerateUnfixedCellsDivHTML(true));
                // Non-IE agents get the scroll class on the inner table, matching how the header
                // table is marked.
                unfixedSB.Append(GenerateUnfixedCellsTableHTML(!this.Grid.RunBot.UserAgent.IsIE));

                string cellCssClasses = this.Grid.RunBot.StyleBot
                    .GetStyleClassString((int)CssLinkCatalog.RILocation.RecordCells);
                unfixedSB.Append(string.Format("<tbody class='{0}' ><tr>", cellCssClasses));
            }

            
            // Only visible fields are enumerated. Each one is routed by whether its key is in
            // FixedColumns, and, for fixed ones, by its FixLocation.
            VisibleItemsEnumerator enumerator = ((IVisibleItemsEnumerable)this.Grid.Fields).GetEnumerator();
            while (enumerator.MoveNext())
            {
                GridField field = (GridField)enumerator.Current;
                FixedColumnInfo fixedColumn = this.FixedColumns[field.Key];
                if (fixedColumn == null)
                {
                    // Unfixed cells take their width from the colWidthCss attribute that PreRender
                    // set on the field, so PreRender must already have run for this field.
                    unfixedSB.Append(((GridClientRenderer)this.Grid.Renderer).GenerateCellTemplate(field,
                        field.XmlAttributes["colWidthCss"].ToString(), null));
                }
                else
                {
                    // A fixed cell width comes from the column width when it is positive,
                    // otherwise from the grid default when that is positive, otherwise it is left
                    // out. A 120px column gives "style='width: 120px;' ", and a column and default
                    // both at 0 gives no style at all.
                    string width = string.Empty;
                    if (fixedColumn.Column.Width.Value > 0)
                    {
                        width = fixedColumn.Column.Width.ToString();
                    }
                    else if (this.Grid.DefaultColumnWidth.Value > 0)
                    {
                        width = this.Grid.DefaultColumnWidth.ToString();
                    }
                    if (width != string.Empty)
                    {
                        width = String.Format("style='width: {0};' ", width);
                    }

                    string cell = ((GridClientRenderer)this.Grid.Renderer).GenerateCellTemplate(field, null, width);
                    if (fixedColumn.FixLocation == FixLocation.Left)
                    {
                        fixedLeftSB.Append(cell);
                    }
                    else
                    {
                        fixedRightSB.Append(cell);
                    }
                }
            }
            if (totalUnfixedFields > 0)
            {
                unfixedSB.Append("</tr></tbody></table></div></td>");
            }

            // Appended left, then unfixed, then right. The client template therefore has the same
            // cell order as the server XSL output.
            e.RowTemplateBuilder.Append(fixedLeftSB);
            e.RowTemplateBuilder.Append(unfixedSB);
            e.RowTemplateBuilder.Append(fixedRightSB);
        }
        #endregion // OnLoad

        #region OnUnload
        /// <summary>
        /// Method the is fired in the OnUnload event to unregister value handlers.
        /// </summary>
        protected override void OnUnload()
        {
            // Handlers can only be detached from an existing grid, so nothing is done without one.
            base.OnUnload();
            if (Grid == null)
            {
                return;
            }
            if (this._gridPreRenderHandler != null)
            {
                this.Grid.BehaviorEvents.PreRender -= this._gridPreRenderHandler;
                this._gridPreRenderHandler = null;
            }
            if (this._gridRecordItemsXslRendering != null)
            {
                this.Grid.BehaviorEvents.RecordItemsXslRendering -= this._gridRecordItemsXslRendering;
                this._gridRecordItemsXslRendering = null;
            }
            if (this._gridCreateCustomTemplates != null)
            {
                this.Grid.BehaviorEvents.CreateCustomTemplates -= this._gridCreateCustomTemplates;
                this._gridCreateCustomTemplates = null;
            }
            if (_gridCaptionXslRenderingHandler != null)
            {
                Grid.BehaviorEvents.CaptionXslRendering -= _gridCaptionXslRenderingHandler;
                _gridCaptionXslRenderingHandler = null;
            }
            if (this._gridCalculatingProjectedInnerTableWidthHandler != null)
            {
                this.Grid.BehaviorEvents.CalculatingProjectedInnerTableWidth -= this._gridCalculatingProjectedInnerTableWidthHandler;
                this._gridCalculatingProjectedInnerTableWidthHandler = null;
            }
            if (_gridBeforeOuterTableRenderHandler != null)
            {
                Grid.BehaviorEvents.BeforeOuterTableRender -= _gridBeforeOuterTableRenderHandler;
                _gridBeforeOuterTableRenderHandler = null;
            }
            if (_recordsXslRenderingHandler != null)
            {
                Grid.BehaviorEvents.RecordsXslRendering -= _recordsXslRenderingHandler;
                _recordsXslRenderingHandler = null;
            }
            if (this._designTimeHorizontalScrollbarRenderingHandler != null)
            {
                this.Grid.BehaviorEvents.DesignTimeHorizontalScrollbarRendering -= this._designTimeHorizontalScrollbarRenderingHandler;
                this._designTimeHorizontalScrollbarRenderingHandler = null;
            }
            if (this._clientRecordTemplateRenderingEvent != null)
            {
                this.Grid.BehaviorEvents.ClientRecordTemplateRendering -= this._clientRecordTemplateRenderingEvent;
                this._clientRecordTemplateRenderingEvent = null;
            }
            if (this._addCellCssClassEventHandler != null)
            {
                this.Grid.BehaviorEvents.AddCellCssClass -= this._addCellCssClassEventHandler;
                this._addCellCssClassEventHandler = null;
            }
            // Walks the behavior tree again to detach the filter handlers, then clears the fields
            // so a later OnLoad subscribes afresh.
            this.DisattachFilteringEventHandler(this.Grid.Behaviors);
            this._beforeFilterItemApplyTemplateHandler = null;
            this._beforeFilterItemMatchTemplateHandler = null;
            this._filterItemXmlAttributesHandler = null;
        }

        /// <summary>
        /// Replaces the design-time horizontal scrollbar. It writes a row holding a scrollable div
        /// whose inner table is as wide as the summed column widths. Columns with an empty width
        /// count the grid default. For example, columns of 100 and 150 plus one empty column with
        /// default 80 give a 330px table. A percentage grid width becomes a 100% div, and any other
        /// grid width is written as is.
        /// </summary>
        private void BehaviorEvents_DesignTimeHorizontalScrollbarRendering(object sender, XslRenderingEventArgs e)
        {
            XmlTextWriter writer = e.Writer;
            double gridWidth = 0;
            for (int i = 0; (this.Grid.Columns != null) && (i < this.Grid.Columns.Count); i++)
            {
                gridWidth += (this.Grid.Columns[i].Width.IsEmpty ? this.Grid.DefaultColumnWidth.Value : this.Grid.Columns[i].Width.Value);
            }
            writer.WriteRaw(String.Format("<tr><td style=\"{0}\" ><div style=\"overflow:auto; width: {1}\"><table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"width: {2}px;\" >",
                                            this._stopperStyle.Replace(" top;", " bottom;"),
                                            (Grid.Width.Type == UnitType.Percentage ? "100%" : Grid.Width.ToString()),
                                            gridWidth));
            // A single 17px-high empty row gives the inner table height, so the div has content to
            // scroll horizontally.
            writer.WriteRaw("<tr style=\"height:17px;\"><td></td></tr>");

            writer.WriteRaw("</table></div></td></tr>");
            e.Cancel = true;
        }

        #endregion // OnUnload

        #region CreateTemplates
        /// <summary>
        /// Replaces the grid's record-items output with up to three apply-templates calls on Items,
        /// in the modes Left, Unfixed and Right. Each call is written under the same condition that
        /// BehaviorEvents_CreateCustomTemplates uses to emit the matching template, so every mode
        /// called here has a template.
        /// </summary>
        void BehaviorEvents_RecordItemsXslRendering(object sender, XslRenderingEventArgs e)
        {
            e.Cancel = true;
            XmlTextWriter writer = e.Writer;
            if (this.FixedColumns.LeftFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Items");
                writer.WriteAttributeString("mode", "Left");
                writer.WriteEndElement();
            }
            // An unfixed section exists when there are more grid fields than fixed columns. For
            // example, 5 fields with 5 fixed emits no Unfixed call.
            if (this.Grid.Fields.Count > this.FixedColumns.Count)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Items");
                writer.WriteAttributeString("mode", "Unfixed");
                writer.WriteEndElement();
            }
            if (this.FixedColumns.RightFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Items");
                writer.WriteAttributeString("mode", "Right");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Replaces the filter row's item output with the same three-way split, using the
        /// filter-specific modes. The unfixed call is wrapped between the pre and post template
        /// XML, which open and close the wrapper cell, div, table, tbody and row around the
        /// scrolling filter cells.
        /// </summary>
        private void ColumnFixing_BeforeFilterItemApplyTemplate(object sender, XslRenderingEventArgs e)
        {
            e.Cancel = true;
            XmlTextWriter writer = e.Writer;
            if (this.FixedColumns.LeftFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Item");
                writer.WriteAttributeString("mode", "LeftFilterButtonLeft");
                writer.WriteEndElement();
            }
            int unfixedFieldsCount = 0;
            unfixedFieldsCount = this.Grid.Fields.Count - this.FixedColumns.Count;
            if (unfixedFieldsCount > 0)
            {
                this.CreatePreUnfixedItemTemplateXml(writer);
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Item");
                writer.WriteAttributeString("mode", "UnfixedFilterButtonLeft");
                writer.WriteEndElement();
                this.CreatePostUnfixedItemTemplateXml(writer);
            }
            if (this.FixedColumns.RightFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Item");
                writer.WriteAttributeString("mode", "RightFilterButtonLeft");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Emits the Item templates for the three filter modes used above, under the same
        /// conditions. The filter behavior supplies the delegate that renders each cell's content.
        /// </summary>
        private void ColumnFixing_BeforeFilterItemMatchTemplate(object sender, FilterItemMatchTemplateEventArgs e)
        {
            if (this.FixedColumns.LeftFixedCount > 0)
            {
                this.CreateLeftFixItemTemplate(e.Writer, "LeftFilterButtonLeft", e.RenderFilterItemXml);
            }
            if (this.Grid.Fields.Count > this.FixedColumns.Count)
            {
                this.CreateUnfixedItemTemplate(e.Writer, "UnfixedFilterButtonLeft", e.RenderFilterItemXml);
            }
            if (this.FixedColumns.RightFixedCount > 0)
            {
                this.CreateRightFixItemTemplate(e.Writer, "RightFilterButtonLeft", e.RenderFilterItemXml);
            }
        }

        /// <summary>
        /// Design-time only, because AttachFilteringEventHandler subscribes it only in design mode.
        /// It appends the column width to a filter item's style. For example, "color:red" becomes
        /// "color:red;width: 100px;", "a;" becomes "a;width: 100px;", and an empty style becomes
        /// just "width: 100px;". An empty column width uses the grid default.
        /// </summary>
        protected void ColumnFixing_FilterItemXmlAttributes(object sender, GridRecordItem item)
        {
            string style = item.XmlAttributes["style"] as string;
            string width = "width: " + (item.Column.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : item.Column.Width.ToString()) + ";";
            if (!string.IsNullOrEmpty(style))
            {
                style += (style.EndsWith(";") ? string.Empty : ";") + width.ToString();
            }
            else
            {
                style = width.ToString();
            }
            item.XmlAttributes["style"] = style;
        }

        /// <summary>
        /// Writes one absolutely positioned, zero-height div per visible separator before the outer
        /// table. A div is written for a side only when its Show flag is on and that side has fixed
        /// columns. The lftSeparator and rhtSeparator markers let the client script place them.
        /// Both divs share the resolved separator class.
        /// </summary>
        void BehaviorEvents_BeforeOuterTableRender(object sender, BeforeOuterTableRenderEventArgs e)
        {
            string divStyle = "position:absolute; height: 0px; z-index: 1;";
            string separatorClass = ResolveCssClass(SeparatorCssClass,
                        (int)CssLinkCatalog.RILocation.FixedSeparaters);
            if (this.ShowLeftSeparator && this.FixedColumns.LeftFixedCount > 0)
            {
                e.Writer.Write(string.Format(@"<div {0} class=""{1}"" style=""{2}"" >",
                    this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", "lftSeparator"}),
                    separatorClass,
                    divStyle));

                e.Writer.Write("&nbsp;</div>");
            }
            if (this.ShowRightSeparator && this.FixedColumns.RightFixedCount > 0)
            {
                e.Writer.Write(string.Format(@"<div {0} class=""{1}"" style=""{2}"" >",
                    this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", "rhtSeparator"}),
                    separatorClass,
                    divStyle));

                e.Writer.Write("&nbsp;</div>");
            }
        }

        /// <summary>
        /// Runs before rendering and prepares the per-field XML attributes that the generated XSL
        /// reads. It sets fixedDir to Left, Right or None and sets colWidthCss for unfixed fields.
        /// It also sets leftButton or rightButton on header captions to show which fix button to
        /// render.
        /// </summary>
        void BehaviorEvents_PreRender(object sender)
        {
            // Pending entries are added only when their key is not already fixed, so a duplicate
            // key never replaces an existing location.
            if (this._pendingFixedColumns != null && this._pendingFixedColumns.Count > 0)
            {
                foreach (FixedColumnInfo fci in this._pendingFixedColumns)
                {
                    if (!this.FixedColumns.Contains(fci.ColumnKey))
                    {
                        this.FixedColumns.Add(fci);
                    }
                }
            }
            if (this.Grid.Fields != null)
            {
                foreach (GridField field in this.Grid.Fields)
                {
                    // Width classes are registered only on full requests. Callbacks reuse the
                    // names restored from view state. Each registration pairs "width: <w>;" plus
                    // the grid comment with the TD selector pattern, so that cells in the column
                    // can be sized by class.
                    if (!this.Grid.RunBot.IsCallback)
                    {
                        string width = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add("width: " + (field.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : field.Width.ToString()) + ";" + GetUniqueStyleComment(), (this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector));
                        this._columnWidthCssClasses[field.Key] = width;
                    }
                    FixedColumnInfo fixedColumn = this.FixedColumns[field.Key];
                    if (fixedColumn != null)
                    {
                        field.XmlAttributes["fixedDir"] = fixedColumn.FixLocation.ToString();
                    }
                    else
                    {
                        field.XmlAttributes["fixedDir"] = "None";
                        // In design mode or without a session, colWidthCss holds the inline style
                        // text itself, for example "width: 90px;". Otherwise it holds the
                        // registered class name. RegularItem writes it as a style or a class to
                        // match.
                        if (this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null)
                        {
                            field.XmlAttributes["colWidthCss"] = "width: " + (field.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : field.Width.ToString()) + ";";
                        }
                        else
                        {
                            field.XmlAttributes["colWidthCss"] = this._columnWidthCssClasses[field.Key];
                        }
                    }

                    if (field.HasHeader)
                    {
                        // The per-column setting, when present, replaces the global ShowFixButtons
                        // value. With a setting, EnableFixing must also be true. The alignment of
                        // the setting, or the global FixButtonAlignment without one, picks which
                        // attribute is written. Its value "True" marks an already fixed column,
                        // which gets the unpin button. "False" gets the pin button. A caption with
                        // neither attribute gets no button.
                        ColumnFixingSetting settings = this.ColumnSettings[field.Key];
                        bool showButton = settings == null ? this.ShowFixButtons : settings.ShowFixButton;
                        if (showButton)
                        {
                            if (settings == null)
                            {
                                if (FixButtonAlignment == HeaderButtonAlignment.Right)
                                {
                                    field.HeaderCaption.XmlAttributes["rightButton"] = (fixedColumn != null).ToString();
                                }
                                else
                                {
                                    field.HeaderCaption.XmlAttributes["leftButton"] = (fixedColumn != null).ToString();
                                }
                            }
                            else
                            {
                                if (settings.EnableFixing)
                                {
                                    if (settings.FixButtonAlignment == HeaderButtonAlignment.Right)
                                    {
                                        field.HeaderCaption.XmlAttributes["rightButton"] = (fixedColumn != null).ToString();
                                    }
                                    else
                                    {
                                        field.HeaderCaption.XmlAttributes["leftButton"] = (fixedColumn != null).ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh width table and registers the stopper style twice. One copy is keyed to
        /// the TD selector for row wrapper cells, and one copy with no selector is used for header
        /// wrapper cells. Non-IE agents also get the "left: 0px;" scroll class. OnLoad and
        /// LoadViewState call this when the names cannot be reused.
        /// </summary>
        private void CreateCssClassVariables()
        {
            this._columnWidthCssClasses = new Hashtable();
            this._tdStopperCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add(this._stopperStyle + GetUniqueStyleComment(), (this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector));
            this._thStopperCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add(this._stopperStyle + GetUniqueStyleComment(), "");

            if (!this.Grid.RunBot.UserAgent.IsIE)
            {
                this._scrollDivCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add("left: 0px;" + GetUniqueStyleComment(), "");
            }
        }

        /// <summary>
        /// The outer table is split into sections, so its projected inner width is always reported
        /// as 100%.
        /// </summary>
        void BehaviorEvents_CalculatingProjectedInnerTableWidth(CalculatingProjectedInnerTableWidthEventArgs e)
        {
            e.Width = new Unit("100%");
        }

        /// <summary>
        /// Replaces the caption output with the same left, unfixed and right split. For the fixed
        /// sides, the caller's $location value, such as top or bottom, is passed on as the location
        /// parameter. The caption templates use it to pick the header or footer class.
        /// </summary>
        void BehaviorEvents_CaptionXslRendering(object sender, XslRenderingEventArgs e)
        {
            e.Cancel = true;
            XmlTextWriter writer = e.Writer;
            if (this.FixedColumns.LeftFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");

                writer.WriteAttributeString("select", "Caption");
                writer.WriteAttributeString("mode", "Left");

                writer.WriteStartElement("with-param", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "location");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "$location");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            // Compares the field count against the left and right counts added together.
            // ApplyUnfixedCaption then checks the total FixedColumns count again before writing
            // anything.
            if (this.Grid.Fields.Count > this.FixedColumns.RightFixedCount + this.FixedColumns.LeftFixedCount)
            {
                this.ApplyUnfixedCaption(writer);
            }
            if (this.FixedColumns.RightFixedCount > 0)
            {
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");

                writer.WriteAttributeString("select", "Caption");
                writer.WriteAttributeString("mode", "Right");

                writer.WriteStartElement("with-param", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "location");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "$location");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        #endregion // CreateTemplates

        #region OnAction
        /// <summary>
        /// Performs an activity based on specified action type input by the user
        /// </summary>
        /// <param name="actionType">Specifies the action type</param>
        /// <param name="id">Not used</param>
        /// <param name="value">Column Key to fix or unfix</param>
        /// <param name="tag">
        /// Differenciate how the actiontype was invoked.
        /// Eg: If this property is not null when 'FixColumn' is performed, then it is performed using keyboard
        /// else, it is performed with actual mouse click
        /// </param>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            // VirtualScrolling is looked up only so that a change in fixed columns can reset
            // Grid.ScrollTop to 0. A disabled instance is treated as absent.
            VirtualScrolling vs = null;
            if (this.Grid != null)
            {
                vs = this.Grid.Behaviors.GetBehavior<VirtualScrolling>();
                if (vs != null && !vs.Enabled)
                {
                    vs = null;
                }
            }
            // "FixColumn" toggles each column it receives. A fixed key is removed and an unfixed
            // key is added. isFixed becomes true if at least one column was added. For example,
            // fixing A while B is already fixed removes B, adds A and reports true.
            if (actionType == "FixColumn")
            {
                if (value != null)
                {
                    List<FixedColumnInfo> affectedColumns = this.ParseFixedColumns(value);
                    bool isFixed = false;
                    foreach (FixedColumnInfo column in affectedColumns)
                    {
                        if (this.FixedColumns.Contains(column.ColumnKey))
                        {
                            this.FixedColumns.Remove(this.FixedColumns[column.ColumnKey]);
                        }
                        else
                        {
                            this.FixedColumns.Add(column);
                            isFixed = true;
                        }
                    }
                    this.OnFixedStateChanged(affectedColumns, isFixed);
                    // Records the first affected column and the result, for SaveClientProperties
                    // to send back as fscKey, fscDir and fscFixed. With an empty list, no column
                    // is recorded.
                    this._eventColumnInfo = affectedColumns.Count > 0 ? affectedColumns[0] : null;
                    this._IsFixed = isFixed;
                    this._isFixedStateChanged = true;
                    if (vs != null)
                    {
                        this.Grid.ScrollTop = 0;
                    }
                }
                // Any non-null tag marks the action as keyboard-driven, and the flag is sent to
                // the client as fByKey.
                if (tag != null)
                {
                    this._fixedByKeyboard = true;
                }
            }
            else if (actionType == "FixColumnManual")
            {
                // "FixColumnManual" adds columns that are not fixed. A fixed column with a
                // different location is removed and added back with the new one. A column already
                // fixed at the same location is left alone, yet the event is still raised for
                // every parsed column with isFixed true.
                if (value != null)
                {
                    List<FixedColumnInfo> affectedColumns = this.ParseFixedColumns(value);
                    foreach (FixedColumnInfo column in affectedColumns)
                    {
                        FixedColumnInfo fci = this.FixedColumns[column.ColumnKey];
                        if (fci == null || fci.FixLocation != column.FixLocation)
                        {
                            if (fci != null)
                            {
                                this.FixedColumns.Remove(fci);
                            }
                            this.FixedColumns.Add(column);
                        }
                    }
                    this.OnFixedStateChanged(affectedColumns, true);
                    if (vs != null)
                    {
                        this.Grid.ScrollTop = 0;
                    }
                }
            }
            else if (actionType == "UnfixColumnManual")
            {
                // "UnfixColumnManual" accepts one key or an array of keys. Keys that are not fixed
                // are skipped, and the event lists only the columns actually removed.
                if (value != null)
                {
                    object[] unfixedColumns = value as object[];
                    if (unfixedColumns == null)
                    {
                        unfixedColumns = new object[] { value };
                    }
                    List<FixedColumnInfo> affectedCols = new List<FixedColumnInfo>();
                    foreach (object column in unfixedColumns)
                    {
                        FixedColumnInfo fci = this.FixedColumns[column as string];
                        if (fci != null)
                        {
                            affectedCols.Add(fci);
                            this.FixedColumns.Remove(fci);
                        }
                    }
                    this.OnFixedStateChanged(affectedCols, false);
                    if (vs != null)
                    {
                        this.Grid.ScrollTop = 0;
                    }
                }
            }
        }
        #endregion // OnAction

        #region OnCallbackCreated
        /// <summary>
        /// Callback initiated for rendering the updated portions of the control.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected override void OnCallbackCreated(CallbackObject callbackObject)
        {
            base.OnCallbackCreated(callbackObject);
            // We want to make sure the web grid does a full render and half of
            // the grid (fixed columns or the regular column) does not get out of date since it is not refreshed.
            this.Grid.RequestFullAsyncRender();
        }
        #endregion // OnCallbackCreated

        #region Filtering behavior specific
        /// <summary>
        /// Recursively removes the filter handlers from every filtering behavior, including those
        /// nested in behavior containers. The attribute handler is removed only in design mode,
        /// which is the only mode in which it is attached.
        /// </summary>
        private void DisattachFilteringEventHandler(GridBehaviorCollection behaviors)
        {
            foreach (GridBehavior gb in behaviors)
            {
                if (typeof(IFiltering).IsAssignableFrom(gb.GetType()))
                {
                    if (this._beforeFilterItemApplyTemplateHandler != null)
                    {
                        ((IFiltering)gb).BeforeFilterItemApplyTemplate -= this._beforeFilterItemApplyTemplateHandler;
                    }
                    if (this._beforeFilterItemMatchTemplateHandler != null)
                    {
                        ((IFiltering)gb).BeforeFilterItemMatchTemplate -= this._beforeFilterItemMatchTemplateHandler;
                    }
                    if (this.Grid != null && this.Grid.RunBot.DesignMode && this._filterItemXmlAttributesHandler != null)
                    {
                        ((IFiltering)gb).FilterItemXmlAttributes -= this._filterItemXmlAttributesHandler;
                    }
                }
                if (gb.GetType().IsSubclassOf(typeof(GridBehaviorContainer)))
                {
                    this.DisattachFilteringEventHandler(((IGridBehaviorContainer)gb).Behaviors);
                }
            }
        }

        /// <summary>
        /// Recursively finds filtering behaviors. Each handler field is set when the first
        /// filtering behavior is reached, so later filtering behaviors see a non-null field and are
        /// not subscribed again. The design-time attribute handler is attached only when
        /// RunBot.DesignMode is on.
        /// </summary>
        private void AttachFilteringEventHandler(GridBehaviorCollection behaviors)
        {
            foreach (GridBehavior gb in behaviors)
            {
                if (typeof(IFiltering).IsAssignableFrom(gb.GetType()))
                {
                    if (this._beforeFilterItemApplyTemplateHandler == null)
                    {
                        this._beforeFilterItemApplyTemplateHandler = new GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler(this.ColumnFixing_BeforeFilterItemApplyTemplate);
                        ((IFiltering)gb).BeforeFilterItemApplyTemplate += this._beforeFilterItemApplyTemplateHandler;
                    }
                    if (this._beforeFilterItemMatchTemplateHandler == null)
                    {
                        this._beforeFilterItemMatchTemplateHandler = new GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler(this.ColumnFixing_BeforeFilterItemMatchTemplate);
                        ((IFiltering)gb).BeforeFilterItemMatchTemplate += this._beforeFilterItemMatchTemplateHandler;
                    }
                    if (this.Grid.RunBot.DesignMode && this._filterItemXmlAttributesHandler == null)
                    {
                        this._filterItemXmlAttributesHandler = new GridBehaviorEvents.FilterItemXmlAttributesHandler(this.ColumnFixing_FilterItemXmlAttributes);
                        ((IFiltering)gb).FilterItemXmlAttributes += this._filterItemXmlAttributesHandler;
                    }
                }
                if (gb.GetType().IsSubclassOf(typeof(GridBehaviorContainer)))
                {
                    this.AttachFilteringEventHandler(((IGridBehaviorContainer)gb).Behaviors);
                }
            }
        }
        #endregion // Filtering behavior specific

        #region Private methods
        /// <summary>
        /// Renders the pin or unpin button to a string for embedding in caption XSL. The mkr and
        /// class attributes are queued on the HtmlTextWriter before Render, and HtmlTextWriter
        /// applies queued attributes to the next tag opened with RenderBeginTag. Passing true
        /// renders the unpin button.
        /// </summary>
        private string SetupButton(bool pined)
        {
            StringWriter buffer = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(buffer);
            writer.AddAttribute("mkr", "fixBtn");
            writer.AddAttribute("class", this.ResolveCssClass(null, (int)CssLinkCatalog.RILocation.FixButtons));
            if (pined)
            {
                this.UnpinButton.Render(writer);
            }
            else
            {
                this.PinButton.Render(writer);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Calculates total width of all fixed columns in pixel
        /// </summary>
        /// <returns></returns>
        private double CalculateFixedColumnWidth()
        {
            // Adds up the widths of all fixed columns, using the grid default for empty ones. For
            // example, fixed widths of 100 and an empty one with default 80 give 180. Unit values
            // are added without regard to their unit type.
            double retVal = 0;
            for (int i = 0; i < this.FixedColumns.Count; i++)
            {
                retVal += (this.FixedColumns[i].Column.Width.IsEmpty ? this.Grid.DefaultColumnWidth.Value : this.FixedColumns[i].Column.Width.Value);
            }
            return retVal;
        }

        /// <summary>
        /// Accepts one client entry or an array of entries. Each entry must be a dictionary with
        /// "columnKey" and "fixLocation". The location is parsed as an integer from its text form,
        /// so a client value of 1 becomes (FixLocation)1.
        /// </summary>
        private List<FixedColumnInfo> ParseFixedColumns(object value)
        {
            object[] data = value as object[];
            if (data == null)
            {
                data = new object[] { value };
            }
            List<FixedColumnInfo> result = new List<FixedColumnInfo>();
            foreach (object cli in data)
            {
                Dictionary<string, object> map = cli as Dictionary<string, object>;
                string columnKey = map["columnKey"] as string;
                FixLocation direction = (FixLocation)int.Parse(map["fixLocation"].ToString());
                result.Add(new FixedColumnInfo(columnKey, direction));
            }
            return result;
        }

        /// <summary>
        /// Appends a CSS comment holding the hash of the grid's UniqueID to registered style text.
        /// Grids with different hashes therefore register different text even when their styles
        /// match.
        /// </summary>
        private string GetUniqueStyleComment() 
        {
            return string.Format("/*{0}*/", this.Grid.UniqueID.GetHashCode());
        }

        /// <summary>
        /// Writes the header cell that holds the scrolling captions: a stopper th with colspan
        /// equal to the unfixed count, a marked div, a table and a row that applies the Caption
        /// templates in Unfixed mode. The unq and hr marker values tell this header div apart from
        /// row divs.
        /// </summary>
        void ApplyUnfixedCaption(XmlTextWriter writer)
        {
            int totalUnfixedFields = 0;
            totalUnfixedFields = this.Grid.Fields.Count - this.FixedColumns.Count;
            if (totalUnfixedFields > 0)
            {
                writer.WriteRaw(string.Format("<th colspan=\"{0}\" {1} >", totalUnfixedFields,
                    this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null ? 
                        "style=\"" + this._stopperStyle + "\"" :
                        "class=\"" + this._thStopperCssClass + "\""));

                // Div style by agent: IE6 gets "width: 100%; overflow: hidden;", other IE agents
                // get "overflow: hidden;", and the rest get "position: relative; overflow:
                // hidden;".
                string divStyle = (this.Grid.RunBot.UserAgent.IsIE ? this.Grid.RunBot.UserAgent.IsIE6 ? "width: 100%; " : "" : "position: relative; ") + "overflow: hidden;";
                writer.WriteRaw(string.Format("<div {0} style=\"{1}\">",
                    this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", _scrollDivMarker, "unq", "hr"}),
                    divStyle));
                writer.WriteRaw(GenerateUnfixedCellsTableHTML());

                // The raw table start tag just written becomes a literal result element in the
                // stylesheet. This xsl:attribute adds the scroll class to it, and it must come
                // before any child output of the table or the XSLT processor cannot attach it.
                if (!this.Grid.RunBot.UserAgent.IsIE)
                {
                    writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                    writer.WriteAttributeString("name", "class");
                    writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                    writer.WriteAttributeString("select", "'" + this._scrollDivCssClass + "'");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteRaw("<tr>");
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Caption");
                writer.WriteAttributeString("mode", "Unfixed");
                writer.WriteEndElement();
                writer.WriteRaw("</tr>");

                writer.WriteRaw("</table>");
                writer.WriteRaw("</div>");
                writer.WriteRaw("</th>");
            }
        }

        string GenerateUnfixedCellsTableHTML()
        {
            return GenerateUnfixedCellsTableHTML(false);
        }

        /// <summary>
        /// Opening tag of the inner table for a scrolling section, with fixed layout and 100% width
        /// and height. Non-IE agents also get relative positioning. IE7 compatibility mode adds
        /// frame and rules attributes, and the scroll class is added when asked for. The caller
        /// must close the table.
        /// </summary>
        string GenerateUnfixedCellsTableHTML(bool addScrollClass)
        {
            string tableStyle = (this.Grid.RunBot.UserAgent.IsIE ? "" : "position: relative; ") + "table-layout: fixed; width: 100%; height: 100%;";
            return string.Format(@"<table cellspacing=""0"" cellpadding=""0"" border=""0"" style=""{0}"" {1} {2}>",
               tableStyle,
               this.Grid.RunBot.UserAgent.IsIE7Compat ? " frame=\"box\" rules=\"all\"" : string.Empty,
               addScrollClass ? "class=\"" + this._scrollDivCssClass + "\"" : "");
        }

        /// <summary>
        /// Opening wrapper cell for the unfixed section, with colspan equal to the grid field count
        /// minus the fixed count, styled by the stopper class or the inline stopper style.
        /// </summary>
        string GenerateUnfixedCellsTdHTML()
        {
            return String.Format("<td colspan=\"{0}\" {1}>", (this.Grid.Fields.Count - this.FixedColumns.Count),
                this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null ? 
                    "style=\"" + this._stopperStyle + "\"" :
                    "class=\"" + this._tdStopperCssClass + "\"");
        }

        /// <summary>
        /// Opening div for a row's scrolling section, using the same per-agent style as the header
        /// div. With generateId, the marker attributes and an empty nw value are added. Without it,
        /// the caller adds the id itself through XSL, as CreatePreUnfixedItemTemplateXml does.
        /// </summary>
        string GenerateUnfixedCellsDivHTML(bool generateId)
        {
            string divStyle = (this.Grid.RunBot.UserAgent.IsIE ? this.Grid.RunBot.UserAgent.IsIE6 ? "width: 100%; " : "" : "position: relative; ") + "overflow: hidden;";

            string rowIdStr = string.Empty;
            if (generateId)
            {
                rowIdStr = this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", _scrollDivMarker,
                        "nw", "" });
            }
            return string.Format(@"<div {1} style=""{0}"">",
                    divStyle,
                    rowIdStr);
        }

        /// <summary>
        /// Emits the extra XSL templates for each section that exists: caption, items and item
        /// templates for the left side, the right side and the unfixed middle. The conditions match
        /// those in the rendering handlers that call these modes. RegularItem renders ordinary cell
        /// content.
        /// </summary>
        void BehaviorEvents_CreateCustomTemplates(object sender, RenderingXslEventArgs e)
        {
            if (this.FixedColumns.LeftFixedCount > 0)
            {
                this.CreateLeftCaptionTemplate(e.Writer);
                this.CreateLeftItemsTemplate(e.Writer);
                this.CreateLeftFixItemTemplate(e.Writer, "Left", new GridBehaviorEvents.RenderFilterItemXml(this.RegularItem));
            }
            if (this.FixedColumns.RightFixedCount > 0)
            {
                this.CreateRightCaptionTemplate(e.Writer);
                this.CreateRightItemsTemplate(e.Writer);
                this.CreateRightFixItemTemplate(e.Writer, "Right", new GridBehaviorEvents.RenderFilterItemXml(this.RegularItem));
            }
            if (this.Grid.Fields.Count > this.FixedColumns.Count)
            {
                this.CreateUnfixedCaptionTemplate(e.Writer);
                this.CreateUnfixedItemsTemplate(e.Writer);
                this.CreateUnfixedItemTemplate(e.Writer, "Unfixed", new GridBehaviorEvents.RenderFilterItemXml(this.RegularItem));
            }
        }

        void BehaviorEvents_RecordsXslRendering(object sender, XslRenderingEventArgs e)
        {
            e.Cancel = true;
            XmlTextWriter writer = e.Writer;
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Records");
            
            // The rows marker gets an extra nw value of 1 for agents that are neither IE nor
            // Safari.
            string rowsMarker = !this.Grid.RunBot.UserAgent.IsIE && !this.Grid.RunBot.UserAgent.IsSafari ?
                this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", "rows",
                        "nw", "1" }) :
                this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", "rows" });
            // The height is handled by the individual fixed sections, not the wrapper tbody
            writer.WriteRaw(String.Format("<tbody {0} class=\"{1}\">",
                rowsMarker, "{@class} " + this.ResolveCssClass(this.CellCssClass, (int)CssLinkCatalog.RILocation.FixedCells)));

            writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "Record");
            writer.WriteEndElement();

            writer.WriteRaw("</tbody>");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Caption template for the unfixed mode. $cssClass is the caption's own class, and the
        /// caption is written only when the matching field has fixedDir None.
        /// </summary>
        private void CreateUnfixedCaptionTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Caption");
            writer.WriteAttributeString("mode", "Unfixed");
            
            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "cssClass");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@class");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // The fixedDir and widthCssClass variables must be declared before the test below and
            // before CreateRegularCaption, which reads $cssClass.
            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'None' ");

            this.CreateRegularCaption(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Caption template for left-fixed columns. It renders only when the matching field's
        /// fixedDir is Left. $cssClass adds the header class when location is top and the footer
        /// class when it is bottom. Any other location matches no branch, so the variable is empty
        /// and the class attribute ends up empty.
        /// </summary>
        private void CreateLeftCaptionTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Caption");
            writer.WriteAttributeString("mode", "Left");
            
            writer.WriteStartElement("param", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "location");
            writer.WriteEndElement();

            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'Left' ");

            // Include the header and footer styles so the cell heights are synchronized with the non-fixed table 
            string headerClass = this.ResolveCssClass(HeaderCssClass,
                        (int)CssLinkCatalog.RILocation.HeaderCells);
            string footerClass = this.ResolveCssClass(FooterCssClass,
                        (int)CssLinkCatalog.RILocation.FooterCells);

            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "cssClass");
            writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");

            writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$location ='top'");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", headerClass));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$location = 'bottom'");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", footerClass));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();
            this.CreateRegularCaption(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Same as the left caption template, but for fields whose fixedDir is Right.
        /// </summary>
        private void CreateRightCaptionTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Caption");
            writer.WriteAttributeString("mode", "Right");
            
            writer.WriteStartElement("param", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "location");
            writer.WriteEndElement();

            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'Right' ");

            // Include the header and footer styles so the cell heights are synchronized with the non-fixed table 
            string headerClass = this.ResolveCssClass(HeaderCssClass,
                        (int)CssLinkCatalog.RILocation.HeaderCells);

            string footerClass = this.ResolveCssClass(FooterCssClass,
                        (int)CssLinkCatalog.RILocation.FooterCells);

            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "cssClass");
            writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");

            writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$location ='top'");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", headerClass));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$location = 'bottom'");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", footerClass));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();
            this.CreateRegularCaption(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one header cell. It uses the caption's adr, index and key as marker attributes,
        /// along with its style, optional title and the class from $cssClass. Every caller must
        /// declare that variable first. Output order is: left-aligned button, pre-text, optional
        /// checkbox image, caption text, post-text, content added by other behaviors, right-aligned
        /// button.
        /// </summary>
        private void CreateRegularCaption(XmlTextWriter writer)
        {
            writer.WriteRaw(string.Format("<th {0} style=\"{1}\">",
                    this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "adr", "{@adr}",
                        "idx", "{@index}",
                        "key", "{@key}" }),
                    "{@style}"));
            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@title");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "title");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@title");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "class");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "$cssClass");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // 'False' renders the pin button and 'True' the unpin button. The attribute is missing
            // when no button applies, so neither test matches.
            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@leftButton = 'False'");
            writer.WriteRaw(SetupButton(false));
            writer.WriteEndElement();

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@leftButton = 'True'");
            writer.WriteRaw(SetupButton(true));
            writer.WriteEndElement();

            // Pre-text, caption text and post-text are copied without output escaping, so markup
            // in them reaches the page as markup.
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@preText");
            writer.WriteEndElement();

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@checkUrl");
            writer.WriteStartElement("img");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "id");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@checkId");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "src");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@checkUrl");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "alt");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@checkAlt");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "title");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@checkAlt");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
  
            writer.WriteEndElement();

            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", ".");
            writer.WriteEndElement();

            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteAttributeString("select", "@postText");
            writer.WriteEndElement();

            // Lets other behaviors append XSL to the caption after the post-text and before the
            // right-aligned button.
            this.Grid.BehaviorEvents.OnCaptionPostTextRendered(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@rightButton = 'False'");
            writer.WriteRaw(SetupButton(false));
            writer.WriteEndElement();

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@rightButton = 'True'");
            writer.WriteRaw(SetupButton(true));
            writer.WriteEndElement();

            writer.WriteRaw("</th>");
        }

        /// <summary>
        /// Maps the Left mode of Items onto each Item in the same mode, where
        /// CreateLeftFixItemTemplate filters by fixedDir.
        /// </summary>
        private void CreateLeftItemsTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Items");
            writer.WriteAttributeString("mode", "Left");

            writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "Item");
            writer.WriteAttributeString("mode", "Left");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        private void CreateRightItemsTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Items");
            writer.WriteAttributeString("mode", "Right");
            writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "Item");
            writer.WriteAttributeString("mode", "Right");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Opens the unfixed wrapper for one row: the stopper td, the div, the table, the tbody and
        /// the tr. CreatePostUnfixedItemTemplateXml closes them, so the two calls must always be
        /// paired. Callers make both calls only when the unfixed count is positive. When that count
        /// is not positive, this method writes nothing, so an unpaired post call would close tags
        /// that were never opened.
        /// </summary>
        private void CreatePreUnfixedItemTemplateXml(XmlTextWriter writer)
        {
            int totalUnfixedFields = 0;
            totalUnfixedFields = this.Grid.Fields.Count - this.FixedColumns.Count;
            if (totalUnfixedFields > 0)
            {
                writer.WriteRaw(string.Format("<td colspan=\"{0}\" {1}>", totalUnfixedFields,
                    this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null ?
                        "style=\"" + this._stopperStyle + "\"" :
                        "class=\"" + this._tdStopperCssClass + "\""));

                writer.WriteRaw(this.GenerateUnfixedCellsDivHTML(false));
                string divId = this.Grid.RunBot.GetXAttributeString(new string[] { 
                        "mkr", _scrollDivMarker });
                // Strips the id=" prefix and the quotes from the marker string. A result of
                // id="abc" becomes abc, ready to be used as an XPath string literal.
                string actulaDivId = divId.Replace("id=\"", "").Replace("\"", "");
                writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "parentRowAdr");
                writer.WriteAttributeString("select", "../@adr");
                writer.WriteEndElement();
                // Add-new and filter rows get the plain marker id. Every other row gets the
                // marker, then ":nw:", then the parent row's adr. This keeps each row's scrolling
                // div id unique.
                writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("test", "../@rowType='addNewRow' or ../@rowType='filterRow'");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "id");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "'" + actulaDivId + "'");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "id");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "concat('" + actulaDivId + "', ':nw:', $parentRowAdr)");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteRaw(this.GenerateUnfixedCellsTableHTML());

                if (!this.Grid.RunBot.UserAgent.IsIE)
                {
                    writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                    writer.WriteAttributeString("name", "class");
                    writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                    writer.WriteAttributeString("select", "'" + this._scrollDivCssClass + "'");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // The tbody takes the class of the enclosing records element, except in add-new
                // and filter rows. The tr then takes the row's own class when it has one.
                writer.WriteRaw("<tbody>");
                writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
                // Set the tbody class to the wrapper class.
                writer.WriteAttributeString("test", "../../@class and not(../@rowType='addNewRow') and not(../@rowType='filterRow')");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "class");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "../../@class");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteRaw("<tr>");

                writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("test", "../@class");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "class");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "../@class");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Closes, in reverse order, the five elements that CreatePreUnfixedItemTemplateXml opened.
        /// </summary>
        private void CreatePostUnfixedItemTemplateXml(XmlTextWriter writer)
        {
            writer.WriteRaw("</tr>");
            writer.WriteRaw("</tbody>");
            writer.WriteRaw("</table>");
            writer.WriteRaw("</div>");
            writer.WriteRaw("</td>");
        }

        /// <summary>
        /// Items template for the unfixed mode. It wraps the Item templates of that mode in the
        /// row's wrapper cell, or writes an empty template when no column is unfixed.
        /// </summary>
        private void CreateUnfixedItemsTemplate(XmlTextWriter writer)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Items");
            writer.WriteAttributeString("mode", "Unfixed");
            int totalUnfixedFields = 0;
            totalUnfixedFields = this.Grid.Fields.Count - this.FixedColumns.Count;
            if (totalUnfixedFields > 0)
            {
                this.CreatePreUnfixedItemTemplateXml(writer);
                writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "Item");
                writer.WriteAttributeString("mode", "Unfixed");
                writer.WriteEndElement();
                this.CreatePostUnfixedItemTemplateXml(writer);
            }
            writer.WriteEndElement();
        }

        private void RegularItem(XmlTextWriter writer)
        {
            writer.WriteRaw("<td >");

            // Use the "$widthCssClass" var to apply the width class, but only if the row is not the addNew or filter row
            if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
            {
                // Opens xsl:choose and its first when for the class attribute. The shared code
                // below then fills the second when, or a plain if in the other mode.
                writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("test", "@class and $widthCssClass and not(../../@rowType='addNewRow') and not(../../@rowType='filterRow')");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "class");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "concat(@class, ' ', $widthCssClass)");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            }
            else
            {
                writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            }
            writer.WriteAttributeString("test", "@class");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "class");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@class");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
            {
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("test", "$widthCssClass  and not(../../@rowType='addNewRow') and not(../../@rowType='filterRow')");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "class");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "$widthCssClass");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // Picks an if (class-name mode) or a choose with a when (inline-width mode) around the
            // style attribute. The closing otherwise below is written only in the inline-width
            // mode.
            if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
            {
                writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            }
            else
            {
                writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            }
            writer.WriteAttributeString("test", "@style");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "style");
            if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
            {
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "@style");
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("test", "contains(@style, 'width')");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "@style");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "concat($widthCssClass, ' ', @style)");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            // With no @style in inline-width mode, the width text alone becomes the cell's style.
            if (this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null)
            {
                writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("name", "style");
                writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
                writer.WriteAttributeString("select", "$widthCssClass");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@id");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "id");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@id");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();  // if test="@id"

            // Needed to preserver title attribute
            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@title");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "title");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@title");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement(); // if test="title"

            // Checkbox cells render an image with id, src, alt and title, followed by the check
            // text. All other cells copy their content without output escaping.
            writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "@checkUrl");
            writer.WriteStartElement("img");
            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "id");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@checkId");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "src");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@checkUrl");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "alt");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@checkAlt");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "title");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@checkAlt");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", "@checkText");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("select", ".");
            writer.WriteAttributeString("disable-output-escaping", "yes");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteRaw("</td>");
        }

        private void DeclareFixedDirVariable(XmlTextWriter writer)
        {
            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "elemIndex");
            writer.WriteStartElement("number", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "fixedDir");
            writer.WriteAttributeString("select", "//WebDataGrid/Fields/Field[number($elemIndex)]/@fixedDir");
            writer.WriteEndElement();

            writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("name", "widthCssClass");
            writer.WriteAttributeString("select", "//WebDataGrid/Fields/Field[number($elemIndex)]/@colWidthCss");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Item template for the given mode. It runs the supplied renderer only for cells whose
        /// field has fixedDir Left. The same method serves plain rows and filter rows, which differ
        /// only in mode and renderer.
        /// </summary>
        private void CreateLeftFixItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Item");
            writer.WriteAttributeString("mode", mode);

            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'Left' ");

            regularItem(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Same as the left item template, but matches fields whose fixedDir is None.
        /// </summary>
        private void CreateUnfixedItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Item");
            writer.WriteAttributeString("mode", mode);

            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'None' ");

            regularItem(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Same as the left item template, but matches fields whose fixedDir is Right.
        /// </summary>
        private void CreateRightFixItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
        {
            writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("match", "Item");
            writer.WriteAttributeString("mode", mode);

            this.DeclareFixedDirVariable(writer);

            writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
            writer.WriteAttributeString("test", "$fixedDir = 'Right' ");

            regularItem(writer);
            writer.WriteEndElement();
            
            writer.WriteEndElement();
        }
        #endregion // Private methods

        #region ISavableClientProperties Implementation
        /// <summary>
        /// Returns the client collection list
        /// </summary>
        /// <param name="collectionList">Client collection list</param>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            // Adds the column settings after the base collections. LoadClientCollections reads
            // them back from index 0 of the data it receives.
            base.SaveClientCollections(collectionList);

            collectionList.Add(this.ColumnSettings);
        }

        /// <summary>
        /// Load the client collection list
        /// </summary>
        /// <param name="data">Client collection list</param>
        protected override void LoadClientCollections(object[] data)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }

            // The first entry maps each column key to an array of client properties. A key with no
            // setting yet gets a new setting with that key before its properties are loaded.
            Dictionary<string, object> settings = data[0] as Dictionary<string, object>;
            
            foreach (KeyValuePair<string, object> item in settings)
            {
                ColumnFixingSetting setting = this.ColumnSettings[item.Key];
                if (setting == null)
                {
                    setting = new ColumnFixingSetting();
                    setting.ColumnKey = item.Key;
                    this.ColumnSettings.Add(setting);
                }
                if (setting != null)
                {
                    ((IClientState)setting).LoadClientProperties(item.Value as object[]);
                }
            }

        }

        /// <summary>
        /// Load the client collectionn in the transaction list
        /// </summary>
        /// <param name="collections">Client collection list</param>
        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            if (collections == null || collections.Length == 0)
                return;

            base.LoadClientCollectionsTransactionList(collections);

            // Each transaction value is an array of column key, property position and new value.
            // For example, ["Name", 0, true] loads position 0 of the setting for "Name", creating
            // the setting if it is missing.
            Dictionary<string, object> settings = collections[0] as Dictionary<string, object>;
            if (settings != null && settings.Count > 0)
            {
                foreach (KeyValuePair<string, object> item in settings)
                {
                    object[] values = (object[])item.Value;
                    ColumnFixingSetting setting = this.ColumnSettings[(string)values[0]];
                    if (setting == null)
                    {
                        setting = new ColumnFixingSetting();
                        setting.ColumnKey = (string)values[0];
                        this.ColumnSettings.Add(setting);
                    }
                    if (setting != null)
                    {
                        ((IClientState)setting).LoadPositionalProperty((int)values[1], values[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Load the transaction list of client properties in a specified collection
        /// </summary>
        /// <param name="list">Client Property in Collection</param>
        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
        {
            // Rebuilds FixedColumns from state slot 1, which SaveClientProperties fills with [key,
            // location] pairs. An empty or missing slot leaves the current collection unchanged.
            // Otherwise the collection is cleared and each pair is re-added.
            base.LoadClientPropsTransactionList(list);

            object defaultValue = null;
            object[] cols = this.GetValue(1, defaultValue) as object[];
            if (cols != null)
            {
                this.FixedColumns.Clear();
                foreach (object[] column in cols)
                {
                    this.FixedColumns.ReAdd(new FixedColumnInfo(column[0].ToString(), (FixLocation)column[1]));
                }
            }
        }

        /// <summary>
        /// Save the client properties
        /// </summary>
        protected override void SaveClientProperties()
        {
            object[] cols = null;
            // Sends each column's full width selector under "<key>_cw". For example, key "Price"
            // with class "c1" becomes "Price_cw" = "TBODY > TR > TD.c1". This needs the width
            // table filled by CreateCssClassVariables and PreRender.
            foreach (object key in this._columnWidthCssClasses.Keys)
            {
                this.WriteClientOnlyProperty(key.ToString() + "_cw", 
                        string.Format((this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector), 
                            this._columnWidthCssClasses[key]));
            }
            if (!this.Grid.RunBot.UserAgent.IsIE)
            {
                this.WriteClientOnlyProperty("sdcc", this._scrollDivCssClass);
            }
            this.WriteClientOnlyProperty("cfach", this.AutoAdjustCells);
            this.WriteClientOnlyProperty("cfbtna", this.FixButtonAlignment);
            this.WriteClientOnlyProperty("leftC", this.FixedColumns.LeftFixedCount);
            this.WriteClientOnlyProperty("rightC", this.FixedColumns.RightFixedCount);
            this.WriteClientOnlyProperty("fcscc", string.Format((this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector), this._tdStopperCssClass));
            this.WriteClientOnlyProperty("fcthscc", this._thStopperCssClass);
            // Present only after a "FixColumn" action in this request.
            if (this._isFixedStateChanged)
            {
                this.WriteClientOnlyProperty("fscFixed", this._IsFixed);
                this.WriteClientOnlyProperty("fscKey", this._eventColumnInfo.ColumnKey);
                this.WriteClientOnlyProperty("fscDir", this._eventColumnInfo.FixLocation);
            }
            this.WriteClientOnlyProperty("fByKey", this._fixedByKeyboard);
            // Tells the client that the grid has no rows and shows its empty-rows template.
            if (this.Grid.Rows.Count < 1 && this.Grid.HasEmptyRowsTemplate)
            {
                this.WriteClientOnlyProperty("hasEmptyRT", true);
            }
            // Stores fixed columns as [key, location] pairs in slot 1. For example, A fixed left
            // and B fixed right give two pairs. Zero fixed columns store null, which the client
            // reads as none fixed.
            if (this.FixedColumns.Count > 0)
            {
                int count = this.FixedColumns.Count;
                cols = new object[count];
                for (int i = 0; i < count; i++)
                {
                    FixedColumnInfo fci = this.FixedColumns[i];
                    cols[i] = new object[] { fci.ColumnKey, (int)fci.FixLocation };
                }
            }
            this.SetValue(1, cols);
            base.SaveClientProperties();
        }

        /// <summary>
        /// Save the client object like
        /// </summary>
        /// <param name="propertyObjectList"></param>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // Pin button first, then unpin button. The order is positional for the client.
            propertyObjectList.Add(this.PinButton);
            propertyObjectList.Add(this.UnpinButton);

            base.SaveClientObjects(propertyObjectList);
        }
        #endregion // ISavableClientProperties Implementation

        #region IStateManager Members

        /// <summary>
        /// Saves state in Control state management
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
            // The generated CSS class names are kept in view state because callbacks skip
            // registration and must reuse them.
            this.ViewState["columnWidthCssClasses"] = this._columnWidthCssClasses;
            this.ViewState["tdStopperCssClass"] = this._tdStopperCssClass;
            this.ViewState["thStopperCssClass"] = this._thStopperCssClass;

            if (this.Grid == null || !this.Grid.RunBot.UserAgent.IsIE)
            {
                this.ViewState["scrollDivCssClass"] = this._scrollDivCssClass;
            }

            // Positional list: base state, pin button, unpin button, then column settings or null.
            // LoadViewState reads it back by the same indexes, so both methods must change
            // together.
            ArrayList list = new ArrayList();
            list.Add(base.SaveViewState());
            list.Add(((IStateManager)this.PinButton).SaveViewState());
            list.Add(((IStateManager)this.UnpinButton).SaveViewState());
            list.Add(this._settings == null ? null : ((IStateManager)this.ColumnSettings).SaveViewState());
            return list;
        }

        /// <summary>
        /// Loads state in Control state management
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            ArrayList list = (ArrayList)savedState;
            base.LoadViewState(list[0]);

            // Restores the class names written by SaveViewState. If the width table is missing,
            // all classes are registered again.
            this._columnWidthCssClasses = this.ViewState["columnWidthCssClasses"] as System.Collections.Hashtable;
            this._tdStopperCssClass = this.ViewState["tdStopperCssClass"] as string;
            this._thStopperCssClass = this.ViewState["thStopperCssClass"] as string;

            if (this.Grid == null || !this.Grid.RunBot.UserAgent.IsIE)
            {
                this._scrollDivCssClass = this.ViewState["scrollDivCssClass"] as string;
            }

            if (this._columnWidthCssClasses == null)
            {
                CreateCssClassVariables();
            }
            if (list[1] != null)
            {
                ((IStateManager)this.PinButton).LoadViewState(list[1]);
            }
            if (list[2] != null)
            {
                ((IStateManager)this.UnpinButton).LoadViewState(list[2]);
            }
            if (list[3] != null)
            {
                ((IStateManager)this.ColumnSettings).LoadViewState(list[3]);
            }
        }

        /// <summary>
        /// Tracks the view state of the strongly typed properties
        /// </summary>
        protected override void TrackViewState()
        {
            // Starts tracking only on children that already exist. Settings created later start
            // tracking in their lazy getter, and the buttons are created on demand.
            base.TrackViewState();
            if (((IStateManager)this).IsTrackingViewState)
            {
                if (this._settings != null)
                    ((IStateManager)this._settings).TrackViewState();
                if (this._pinButton != null)
                    ((IStateManager)this._pinButton).TrackViewState();
                if (this._unpinButton != null)
                    ((IStateManager)this._unpinButton).TrackViewState();
            }
        }
        #endregion // IStateManager Members

        #region Client Clean up Variables
        /// <summary>
        /// Get client cleanup variable count
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // Fixed count of client cleanup variables for this behavior.
                return 3;
            }
        }
        #endregion // Client Clean up Variables

        #region FixedStateChanged
        /// <summary>
        /// Fires when the FixedState of the column changes
        /// </summary>
        [Browsable(false)]
        [LocalizedDescription("LD_WDG_ColFixing_E_FixedStateChanged")]
        public event FixedStateChangedHandler FixedStateChanged
        {
            add
            {
                // Subscriptions are stored on the grid rather than here, so a grid must be
                // attached before handlers are added or removed.
                this.Grid.FixedStateChanged += value;
            }
            remove
            {
                this.Grid.FixedStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the FixedStateChanged event of the ColumnFixing exposed by the WebDataGrid should be fired.
        /// </summary>
        /// <value>
        /// <b>True</b> to to fire the FixedStateChanged event, otherwise <b>False</b>.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// Settings this property to true adds a custom attribute called <b>fcols</b> to the client changeset.
        /// </para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasFixedStateChangedHandled
        {
            get
            {
                // True when the grid's event list holds any delegate for the fixed-state event.
                return this.Grid.GridEvents[WebDataGrid.EventFixedStateChangedID] != null;
            }
        }

        /// <summary>
        /// Called when the FixedStateChanged event is fired on the server
        /// </summary>
        /// <param name="affectedColumns">A collection of column keys of the columns which their fixed states changed</param>
        /// <param name="isFixed">Indicates whether the columns are being fixed or unfixed</param>
        public void OnFixedStateChanged(List<FixedColumnInfo> affectedColumns, bool isFixed)
        {
            // Raises the grid's fixed-state event directly, with the grid as sender, and only when
            // a handler is registered. OnAction calls this after changing FixedColumns, so
            // handlers see the updated collection.
            if (this.HasFixedStateChangedHandled)
            {
                FixedStateChangedEventArgs args =
                    new FixedStateChangedEventArgs(affectedColumns, isFixed);
                ((FixedStateChangedHandler)this.Grid.GridEvents[WebDataGrid.EventFixedStateChangedID])(this.Grid, args);
            }
        }
        #endregion // FixedStateChanged

        #region RoleInfo

        /// <summary>
        /// Gets the RoleInfo for a input index.
        /// </summary>
        /// <param name="index">The index to get the RoleInfo for.</param>
        /// <returns></returns>
        protected override RoleInfo GetRoleInfo(int index)
        {
            // Ensure that the index is in the correct range.
            if (index < 0 || index >= this.GetRoleCount())
            {
                return null;
            }

            // Returns the role at the given index, or null outside 0 to 4.
            return this._roleInfos[index];
        }

        /// <summary>
        /// Gets the count of the available RoleInfos for this behavior.
        /// </summary>
        /// <returns></returns>
        protected override int GetRoleCount()
        {
            return 5;
        }
        #endregion // RoleInfo

        #region Internal properties
        /// <summary>
        /// Read-only access for other grid code that renders matching stopper and scroll markup.
        /// </summary>
        internal string StopperStyle
        {
            get
            {
                return this._stopperStyle;
            }
        }

        internal string ThStopperCssClass
        {
            get
            {
                return this._thStopperCssClass;
            }
        }

        internal string ScrollDivMarker
        {
            get
            {
                return _scrollDivMarker;
            }
        }

        internal string ScrollDivCssClass
        {
            get
            {
                return this._scrollDivCssClass;
            }
        }
        #endregion // Internal properties

        #region ISupportPersistence Members

        /// <summary>
        /// Gets the settings of the ColumnFixing.
        /// </summary>
        /// <returns></returns>
        public ControlData SaveSettings()
        {
            // Saves the default persisted properties, then adds FixedColumns as an array of [key,
            // location] pairs. If the default save gives nothing, null is returned.
            PersistenceManager pm = PersistenceManager.GetInstance();
            ControlData cci = pm.SaveControlByDefault(this, "ColumnFixing");
            if (cci != null)
            {
                ArrayList fixedColumns = new ArrayList();
                foreach (FixedColumnInfo fci in this.FixedColumns)
                {
                    object[] fci_array = new object[2];
                    fci_array[0] = fci.ColumnKey;
                    fci_array[1] = fci.FixLocation;
                    fixedColumns.Add(fci_array);
                }
                PropertyData pd = new PropertyData();
                pd.Name = "FixedColumns";
                pd.Value = fixedColumns.ToArray();
                cci.Properties.Add(pd);
                return cci;
            }
            return null;
        }

        /// <summary>
        /// Load the settings of the ColumnFixing.
        /// </summary>
        /// <param name="data"></param>
        public void LoadSettings(ControlData data)
        {
            if (data == null)
            {
                return;
            }
            PersistenceManager pm = PersistenceManager.GetInstance();
            pm.LoadControl(this, data);

            // Looks for the FixedColumns entry. If none is found, the current fixed columns are
            // kept.
            PropertyData propData = data.Properties.Find(delegate(PropertyData prop)
                {
                    return prop.Name == "FixedColumns";
                });
            if (propData != null)
            {
                // The collection is cleared before reloading. Pairs with a null or empty key are
                // skipped, so a saved list of empty keys leaves no columns fixed.
                this.FixedColumns.Clear();
                object[] inner = (object[])propData.Value;
                if (inner != null && inner.Length > 0)
                {
                    foreach (object fixeColl in inner)
                    {
                        object[] fci_array = fixeColl as object[];
                        if (fci_array != null && fci_array.Length > 0)
                        {
                            string key = fci_array[0] as string;
                            FixLocation location = (FixLocation)fci_array[1];
                            if (!string.IsNullOrEmpty(key))
                            {
                                this.FixedColumns.Add(key, location);
                            }
                        }
                    }
                }
            }
        }
        #endregion // ISupportPersistence Members
    }
}
