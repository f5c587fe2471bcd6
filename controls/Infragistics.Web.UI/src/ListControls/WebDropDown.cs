using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.GridControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Text;

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// Provides basic selection control that has all the features found in standard ListContol.
    /// </summary>
    /// <javascript>
    /// <![CDATA[
    /// <script>
    /// var myDropDown = $find("DropDown1");
    /// var clientID = myDropDown.get_id();
    /// var editor = myDropDown.get_editor();
    /// var currentValue = myDropDown.get_currentValue();
    /// var displayMode = myDropDown.get_displayMode();
    /// var items = myDropDown.get_items();
    /// var dropDownContainerMaxHeight = myDropDown.get_dropDownContainerMaxHeight();
	/// var enableAutoFiltering = myDropDown.get_enableAutoFiltering();
	/// var enableClientRendering = myDropDown.get_enableClientRendering();
	/// var enableClosingDropDownOnSelect = myDropDown.get_enableClosingDropDownOnSelect();
	/// var enableMultipleSelection = myDropDown.get_enableMultipleSelection();
	/// var enablePaging = myDropDown.get_enablePaging();
	/// var isDisabled = myDropDown.get_isDisabled();
	/// var multipleSelectionType = myDropDown.get_multipleSelectionType();
	/// var pageSize = myDropDown.get_pageSize();
    /// alert("Current Value = " + currentValue);
    /// </script>
    /// ]]>
    /// </javascript>
    [UltraLicenseAttribute("WebDropDown")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [ParseChildren(true)]
    [DefaultEvent("SelectionChanged")]
    [PersistChildren(false)]
    [ValidationProperty("CurrentValue")]
    [Designer("Infragistics.Web.UI.Design.DropDownDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [ToolboxData("<{0}:WebDropDown runat=\"server\" Width=\"200px\"></{0}:WebDropDown>")]
    public class WebDropDown : ListControl, ISupportClientRendering
    {
        #region Constants

        #region Constants

        internal const string MultiSelectDelimiter = ",";
        internal const string QueryType = "startsWith";
        internal const int ResultSize = 0;
        internal const int DropDownContainerMaxHeightDEF = 0;

        internal const string DefaultValue = null;
        internal const string DefaultNullText = "";
        internal const int DefaultOffsetX = 0;
        internal const int DefaultOffsetY = 0;
        internal const int DefaultPageSize = 20;
        internal const int ContainerWidth = 0;
        internal const int ContainerHeight = 200;
        internal const int DefaultSelectedItemIndex = -1;
        internal const string DefaultSelectedValue = "";

        internal const string OLDEXPRESSION = "DD_OLDEXPR";

        #endregion //Constants

        #region DROPDOWN BUTTON ASSETS

        internal const string DropDownButtonImageUrl = "igdd_DropDownButton.png";
        internal const string DropDownButtonHoverImageUrl = "igdd_DropDownButtonHover.png";
        internal const string DropDownButtonPressedImageUrl = "igdd_DropDownButtonPressed.png";
        internal const string DropDownButtonDisabledImageUrl = "igdd_DropDownButtonDisabled.png";

        #endregion //DROPDOWN BUTTON ASSETS

        #region Server Events

        internal const string ServerEvent_ValueChanged = "ValueChanged";
        internal const string ServerEvent_SelectionChanged = "SelectionChanged";
        internal const string ServerEvent_ItemsRequested = "ItemsRequested";
        internal const string ServerEvent_ItemBound = "ItemBound";
        internal const string ServerEvent_ItemAdded = "ItemAdded";
        internal const string ServerEvent_ItemRemoved = "ItemRemoved";
        internal const string ServerEvent_ItemInserted = "ItemInserted";

        #endregion //Server Events

        #endregion //Constants

        #region Private members

        private DropDownItem _selectedItem;
        private DropDownItemCollection _items;
        private DropDownCaptionArea _headerTemplate;
        private DropDownCaptionArea _footerTemplate;
        private DropDownCaptionArea _loadingMessageTemplate;
        private PagerSettings _pagerSettings;
        private string cachedSelectedValue;
        private DropDownAutoPostBackFlags _autoPostBackFlags;
        private Framework.DisabledImageButton _dropDownButton;
        private DropDownValueDisplay _dropDownValueDisplay;
        private DropDownDisplayMode _displayMode;
        private bool _isUserSet;
        private bool _isSelectedValueUserSet;
        private bool _isLoadOnDemand;
        private bool _isPagingRequest;
        private bool _isAutoFilterOnServer;
        private List<int> _selectedBeforeLoD;
        
        private bool _isGridEditor;
        private ITemplate _clientRenderingTemplate;
        private TemplateContainer _clientRenderingTemplateContainer;
        private object[] _controlState;

        private const string _displayTextFieldKey = "dd_displayTextField";
        private const string _displayValueFieldKey = "dd_displayValueField";
        private const string _rightToLeftSupport = "dd_rightToLeft";
        private const string _showDropDownButton = "dd_showDropDownButton";
		private const string _lastPageIndex = "dd_lastPageIndex";
        internal string _dataSourceID = string.Empty;

        #endregion //Private members

        #region Constructor

        ///<summary>
        ///Initializes a new <see cref="Infragistics.Web.UI.ListControls.WebDropDown"/> object.
        ///</summary>
        public WebDropDown()
        {
            _headerTemplate = new DropDownCaptionArea();
            _footerTemplate = new DropDownCaptionArea();
            _loadingMessageTemplate = new DropDownCaptionArea();
        }

        #endregion //Constructor

        #region Override

        /// <summary>
        /// Creates a DropDownBot object that provides information about the dropdown object's state.
        /// </summary>
        /// <returns></returns>
        protected override RunBot CreateRunBot()
        {
            return new DropDownBot(this);
        }

        protected internal bool IsGridEditor
        {
            get
            {
                return this._isGridEditor;
            }
            set
            {
                this._isGridEditor = value;
            }
        }

        /// <summary>
        /// Returns or sets the ID of the data source control.
        /// </summary>
        public override string DataSourceID
        {
            get
            {
                // In design mode, the stored ID is returned even for grid editors, whose base
                // DataSourceID is not set.
                if (this.RunBot != null && this.RunBot.DesignMode && !String.IsNullOrEmpty(_dataSourceID))
                {
                    return _dataSourceID;
                }

                return base.DataSourceID;
            }
            set
            {
                // A grid editor keeps the ID only in _dataSourceID and binds with it just during
                // OnPreRender, so the base property stays empty.
                if (!this._isGridEditor)
                {
                    base.DataSourceID = value;
                }
                this._dataSourceID = value;
            }
        }

        internal void SetDataSourceId(string id)
        {
            if (this._isGridEditor)
            {
                base.DataSourceID = id;
            }
        }

        /// <summary>
        /// Determines how the current value of the dropdown is built up.
        /// </summary>
        protected DropDownValueDisplay ValueDisplay
        {
            get { return this._dropDownValueDisplay; }
        }

        #region Client events

        /// <summary>
        /// Gets a value which determines whether the AutoPostBackFlags should be serialized
        /// </summary>
        /// <remarks>
        /// The value of the function is false if no values have been set for AutoPostBackFlags
        /// </remarks>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeAutoPostBackFlags()
        {
            return this._autoPostBackFlags != null && this._autoPostBackFlags.IsEmpty == false;
        }

        /// <summary>
        /// Contains the flags indicating when a call will made to the server.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_DD_P_AutoPostBackFlags")]
        [NotifyParentProperty(true)]
        public DropDownAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                if (this._autoPostBackFlags == null)
                {
                    this._autoPostBackFlags = new DropDownAutoPostBackFlags(this.IsTrackingViewState);
                }
                return _autoPostBackFlags;
            }
        }
		
        #endregion //Client events

        #region RTL Support

        /// <summary>
        /// Determines whether the the WebDropDown should support RTL languages. 
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableRightToLeftSupport")]
        [DefaultValue(false)]
        public bool EnableRightToLeftSupport
        {
            get { return RunBot.GetValue(_rightToLeftSupport, false); }
            set { RunBot.SetValue(_rightToLeftSupport, value); }
        }

        #endregion //RTL support

        /// <summary>
        /// Gets the drop down button of the control.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("LD_DD_P_DropDownButton")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Framework.DisabledImageButton Button
        {
            get
            {
                if (this._dropDownButton == null)
                {
                    this._dropDownButton = new DisabledImageButton(this.RunBot, "ButtonImage", SR.GetString("LS_DD_DropDownButton_Alt"));
                    this._dropDownButton.SetupDefaultImages(DropDownButtonImageUrl, DropDownButtonHoverImageUrl, DropDownButtonPressedImageUrl);
                }
                return this._dropDownButton;
            }
        }

        /// <summary>
        /// Enables postback when the current value of the editor changes: the same as AutoPostBackFlags.ValueChanged.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoPostBack")]
        [Obsolete("The AutoPostBack property has been deprecated. Please use AutoPostBackFlags for ValueChanged or SelectionChanged instead.")]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get { return AutoPostBackFlags.ValueChanged != AutoPostBackFlag.Off; }
            set { AutoPostBackFlags.ValueChanged = value ? AutoPostBackFlag.On : AutoPostBackFlag.Off; }
        }

        /// <summary>
        /// The ID of the editor control which is used to input a new value into the current selection.
        /// </summary>
        [DefaultValue((string)null)]
        [LocalizedDescription("LD_DD_P_EditorID")]
        public string EditorID
        {
            get { return RunBot.GetValue(33, DefaultValue); }
            set { RunBot.SetValue(33, value); }
        }

        /// <summary>
        /// Gets or sets a value within the <see cref="Infragistics.Web.UI.ListControls.DropDownDisplayMode"/> enumeration to specify the behavior of the editor.
        /// </summary>
        [DefaultValue(DropDownDisplayMode.DropDown)]
        [LocalizedDescription("LD_DD_P_DisplayMode")]
        public DropDownDisplayMode DisplayMode
        {
            get { return (DropDownDisplayMode)RunBot.GetValue(1, DropDownDisplayMode.DropDown); }
            set { RunBot.SetValue(1, value); }
        }

        /// <summary>
        /// Gets or sets the content of the editor.
        /// </summary>
        [DefaultValue((string)null)]
        [LocalizedDescription("LD_DD_P_CurrentValue")]
        public string CurrentValue
        {
            get { return RunBot.GetValue(23, DefaultValue); }
            set { RunBot.SetValue(23, value); }
        }

        /// <summary>
        /// Gets or sets the content of the editor when the editor's content is empty.
        /// </summary>
        [LocalizedDescription("LD_DD_P_NullText")]
        [DefaultValue(DefaultNullText)]
        public string NullText
        {
            get { return RunBot.GetValue(49, DefaultNullText); }
            set { RunBot.SetValue(49, value); }
        }

        /// <summary>
        /// Gets or sets a value used to set the initial selection with a value.
        /// </summary>
        [DefaultValue(DefaultSelectedValue)]
        [Bindable(true, BindingDirection.TwoWay)]
        [LocalizedDescription("LD_DD_P_SelectedValue")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedValue
        {
            // Returns the selected item's Value. With no selected item, returns the value cached
            // by the setter, which may match no item yet because the data is not bound.
            get
            {
                int ind = this.SelectedItemIndex;

                if (ind >= 0)
                {
                    return this.Items[ind].Value;
                }

                return RunBot.GetValue("cachedSelectedValue", DefaultSelectedValue);
            }
            set
            {
                // The flag and the cached value let DataBind reapply this value after the items
                // are rebuilt.
                this._isSelectedValueUserSet = true;
                RunBot.SetValue("cachedSelectedValue", value);

                //first clear the selection
                this.ClearSelectionInternal();

                DropDownItem select = null;

                if (value != null)
                {
                    select = this.Items.FindItemByValue(value);
                    // Disabled items are never selected. The text is still copied into the editor
                    // below when a match is found.
                    if (select != null && !select.Disabled)
                    {
                        select.Selected = true;
                        RunBot.SetValue(7, select.Index);
                    }

                    // An empty string clears the selection but leaves CurrentValue unchanged.
                    if (value != string.Empty && select != null)
                    {
                        this.CurrentValue = select.Text;
                    }
                }

                this.cachedSelectedValue = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the index of the selected item in a dropdown. 
        /// </summary>
        [LocalizedDescription("LD_DD_P_SelectedItemIndex")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(DefaultSelectedItemIndex)]
        public int SelectedItemIndex
        {
            // Always -1 in multi-select. Otherwise the first selected item wins, and then the
            // stored index, which may point past the items not yet bound.
            get
            {
                if (this.EnableMultipleSelection)
                    return -1;

                int ind = 0;
                for (ind = 0; ind < this.Items.Count; ind++)
                {
                    if (this.Items[ind].Selected)
                    {
                        return ind;
                    }
                }

                //In this way we can set a selecteditemindex to an invisible item in the list
                int selectedIndex = RunBot.GetValue(7, DefaultSelectedItemIndex);

                if (selectedIndex != DefaultSelectedItemIndex)
                {
                    return selectedIndex;
                }

                //Return the default selected item index
                return DefaultSelectedItemIndex;
            }
            set
            {
                this._isUserSet = true;
                RunBot.SetValue(7, value);
                // The index is stored even when it is out of range, and it is applied after
                // binding. Only indexes inside Items, or -1, change the selection now. Indexes
                // below -1 that pass the first test are stored and cleared but select nothing.
                if (this.Items.Count != 0 && value < this.Items.Count || value == DefaultSelectedItemIndex)
                {
                    //first clear the selection
                    this.ClearSelectionInternal();

                    if (value >= 0)
                    {
                        this.Items[value].Selected = true;
                        this.CurrentValue = this.Items[value].Text;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the active item index of a dropdown.
        /// </summary>
        [DefaultValue(-1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_ActiveItemIndex")]
        public int ActiveItemIndex
        {
            get
            {
                return RunBot.GetValue(41, DefaultSelectedItemIndex);
            }
            set
            {
                RunBot.SetValue(41, value);
            }
        }

        /// <summary>
        /// Determines whether the drop down button of the dropdown should be displayed.
        /// </summary>
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_ShowDropDownButton")]
        internal bool ShowDropDownButton
        {
            get
            {
                return RunBot.GetValue(24, true);
            }
            set
            {
                RunBot.SetValue(24, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum height of the dropdown container.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownContainerMaxHeight")]
        [DefaultValue(typeof(Unit), "0")]
        public Unit DropDownContainerMaxHeight
        {
            // Only the numeric part of Unit is stored, as an int. The unit type is dropped and
            // fractions are truncated. For example, 150.7px is stored as 150 and read back in
            // pixels.
            get { return (Unit)RunBot.GetValue(2, DropDownContainerMaxHeightDEF); }
            set { RunBot.SetValue(2, (int)value.Value); }
        }

        /// <summary>
        /// Indicates the X offset of the dropdown overflow container.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownOffsetX")]
        [DefaultValue(DefaultOffsetX)]
        public int DropDownOffsetX
        {
            get { return RunBot.GetValue(3, DefaultOffsetX); }
            set { RunBot.SetValue(3, value); }
        }

        /// <summary>
        /// Indicates the Y offset of the dropdown overflow container.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownOffsetY")]
        [DefaultValue(DefaultOffsetY)]
        public int DropDownOffsetY
        {
            get { return RunBot.GetValue(4, DefaultOffsetY); }
            set { RunBot.SetValue(4, value); }
        }

        /// <summary>
        /// Determines whether the dropdown should support the pager functionality.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnablePaging")]
        [DefaultValue(false)]
        public bool EnablePaging
        {
            get { return RunBot.GetValue(5, false); }
            set { RunBot.SetValue(5, value); }
        }

        /// <summary>
        /// Contains the different settings for the pager of the WebDropDown.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_PagerSettings")]
        [LocalizedCategory("LC_Behavior")]
        public PagerSettings PagerSettings
        {
            get
            {
                if (this._pagerSettings == null)
                {
                    this._pagerSettings = new PagerSettings(this);
                }

                return this._pagerSettings;
            }
        }

        #region overridden properties

        ///<summary>This is the background color of the editor and floating list.</summary> 
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        ///<summary>This is the foreground color of the editor and floating list.</summary> 
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the border width of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        public override System.Web.UI.WebControls.Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        [NotifyParentProperty(true)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        #endregion //Overridden properties

        /// <summary>
        /// Gets or sets a value indicating the page size of the paging of the WebDropDown.
        /// </summary>
        [DefaultValue(DefaultPageSize)]
        [LocalizedDescription("LD_DD_P_PageSize")]
        public int PageSize
        {
            // A negative page size falls back to 20.
            get { return RunBot.GetValue(6, DefaultPageSize); }
            set
            {
                if (value < 0)
                {
                    RunBot.SetValue(6, DefaultPageSize);
                }
                else
                {
                    RunBot.SetValue(6, value);
                }
            }
        }

        /// <summary>
        /// Determines whether the WebDropDown should create its editor and dropdown container with javascript.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DD_P_EnableClientRendering")]
        public bool EnableClientRendering
        {
            get { return this.RunBot.GetValue(50, false); }
            set { this.RunBot.SetValue(50, value); }
        }

        /// <summary>
        /// Gets or sets the custom template of the client rendered dropdown.
        /// <para>ClientRenderingTemplateContainer</para>
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedDescription("LD_DD_P_ClientRenderingTemplate")]
        [DefaultValue(null)]
        [System.Web.UI.TemplateContainer(typeof(TemplateContainer))]
        public ITemplate ClientRenderingTemplate  
        {
            get { return _clientRenderingTemplate; }
            set { _clientRenderingTemplate = value; }
        }

        /// <summary>
        /// The template container that is used when designing a template for client 
        /// rendered dropdown. 
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_DD_P_ClientRenderingTemplateContainer")]
        [Browsable(false)]
        public TemplateContainer ClientRenderingTemplateContainer
        {
            get
            {
                if (this._clientRenderingTemplateContainer == null)
                {
                    this._clientRenderingTemplateContainer = new TemplateContainer(this);
                }
                return this._clientRenderingTemplateContainer;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether multiple selection should be supported.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableMultipleSelection")]
        [DefaultValue(false)]
        public bool EnableMultipleSelection
        {
            get { return RunBot.GetValue(11, false); }
            set { RunBot.SetValue(11, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies which multiple selection type should the editor use.
        /// </summary>
        [LocalizedDescription("LD_DD_P_MultipleSelectionType")]
        [DefaultValue(DropDownMultipleSelectionType.Checkbox)]
        public DropDownMultipleSelectionType MultipleSelectionType
        {
            get { return (DropDownMultipleSelectionType)RunBot.GetValue(32, DropDownMultipleSelectionType.Checkbox); }
            set { RunBot.SetValue(32, value); }
        }

        /// <summary>
        /// Gets or sets a value determining if the dropdown container should be closed after the selection of a ListItem.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableClosingDropDownOnSelect")]
        public bool EnableClosingDropDownOnSelect
        {
            get { return RunBot.GetValue(12, true); }
            set { RunBot.SetValue(12, value); }
        }

        /// <summary>
        /// Returns the currently selected item.
        /// </summary>
        [LocalizedDescription("LD_DD_P_SelectedItem")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownItem SelectedItem
        {
            get
            {
                // The cached field is refreshed on every read. In multi-select the method returns
                // null even when items are selected.
                this._selectedItem = this.SelectedItemIndex >= 0 && this.SelectedItemIndex < this.Items.Count ? this.Items[this.SelectedItemIndex] : null;

                if (this.EnableMultipleSelection)
                {
                    return null;
                }

                return this._selectedItem;
            }
        }

        /// <summary>
        /// Gets all of the selected items in a drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_P_SelectedItems")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DropDownItem> SelectedItems
        {
            get
            {
                List<DropDownItem> selected = new List<DropDownItem>();

                foreach (DropDownItem item in this.Items)
                {
                    if (item.Selected)
                    {
                        selected.Add(item);
                    }
                }

                return selected;
            }
        }

        /// <summary>
        /// Returns the items of the WebDropDown.
        /// </summary>
        [LocalizedDescription("LD_DD_P_Items")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DropDownItemCollection Items
        {
            get
            {
                return base.Items as DropDownItemCollection;
            }
        }

        /// <summary>
        /// Gets or sets a string value containing the delimiter that is going to separate all selected ListItems when the WebDropDown is multiple selection and the Display Mode is edit.
        /// </summary>
        [DefaultValue(",")]
        [LocalizedDescription("LD_DD_P_MultiSelectValueDelimiter")]
        public string MultiSelectValueDelimiter
        {
            get { return RunBot.GetValue(9, MultiSelectDelimiter); }
            set { RunBot.SetValue(9, value); }
        }

        /// <summary>
        /// Determines whether the WebDropDown should persist its custom values between postbacks.
        /// </summary>
        [LocalizedDescription("LD_DD_P_PersistCustomValues")]
        [DefaultValue(false)]
        public bool EnablePersistingCustomValues
        {
            get { return RunBot.GetValue(13, false); }
            set { RunBot.SetValue(13, value); }
        }

        /// <summary>
        /// Determines how the current value of the dropdown is built up.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_DD_P_ValueDisplayType")]
        [DefaultValue(DropDownValueDisplayType.Simple)]
        public DropDownValueDisplayType ValueDisplayType
        {
            get { return (DropDownValueDisplayType)RunBot.GetValue(25, DropDownValueDisplayType.Simple); }
            set { RunBot.SetValue(25, value); }
        }

        /// <summary>
        /// Determines whether multiple values could be manually entered in dropdown container.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableCustomValueSelection")]
        public bool EnableCustomValueSelection
        {
            get { return RunBot.GetValue(10, true); }
            set { RunBot.SetValue(10, value); }
        }

        /// <summary>
        /// Gets or sets the auto filtering mode.
        /// </summary>
        [DefaultValue(AutoFiltering.Off)]
        [LocalizedDescription("LD_DD_P_EnableAutoFiltering")]
        public AutoFiltering EnableAutoFiltering
        {
            get { return (AutoFiltering)RunBot.GetValue(14, AutoFiltering.Off); }
            set { RunBot.SetValue(14, value); }
        }

        /// <summary>
        /// Gets or sets a value which determines whether ListItem should be selected when AutoFilter matches a ListItem
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoSelectOnMatch")]
        [DefaultValue(true)]
        public bool AutoSelectOnMatch
        {
            get { return RunBot.GetValue(46, true); }
            set { RunBot.SetValue(46, value); }
        }

        /// <summary>
        /// Gets or sets a value which determines whether the focus must stay inside of the editor after selection is made.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_KeepFocusOnSelection")]
        public bool KeepFocusOnSelection
        {
            get { return RunBot.GetValue(47, true); }
            set { RunBot.SetValue(47, value); }
        }

        /// <summary>
        /// Gets or sets the type which will be used to auto filter the list.
        /// </summary>
        [DefaultValue(AutoFilterQueryTypes.StartsWith)]
        [LocalizedDescription("LD_DD_P_AutoFilterQueryType")]
        public AutoFilterQueryTypes AutoFilterQueryType
        {
            get { return (AutoFilterQueryTypes)RunBot.GetValue(15, AutoFilterQueryTypes.StartsWith); }
            set { RunBot.SetValue(15, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of results of the AutoFilter results.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoFilterResultSize")]
        [DefaultValue(ResultSize)]
        public int AutoFilterResultSize
        {
            // A negative result size falls back to 0, the default.
            get { return RunBot.GetValue(16, ResultSize); }
            set
            {
                if (value < 0)
                {
                    RunBot.SetValue(16, ResultSize);
                }
                else
                {
                    RunBot.SetValue(16, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value which determines what will be displayed when current value is cleared.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EmptyFilterBehavior")]
        [DefaultValue(EmptyFilterBehavior.CompleteItemsList)]
        public EmptyFilterBehavior EmptyFilterBehavior
        {
            get { return (EmptyFilterBehavior)RunBot.GetValue("dd_efb", EmptyFilterBehavior.CompleteItemsList); }
            set { RunBot.SetValue("dd_efb", value); }
        }

        /// <summary>
        /// Gets or sets value indicating whether to stop the user from being able to enter values in the editor when the are not in the dropdown item collection.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableCustomValues")]
        [DefaultValue(true)]
        public bool EnableCustomValues
        {
            get { return RunBot.GetValue(43, true); }
            set { RunBot.SetValue(43, value); }
        }

        /// <summary>
        /// Gets or sets a value which determines whether matched text will be marked.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableMarkingMatchedText")]
        [DefaultValue(false)]
        public bool EnableMarkingMatchedText
        {
            get { return RunBot.GetValue(44, false); }
            set { RunBot.SetValue(44, value); }
        }

        /// <summary>
        /// Determines whether client AutoFilter caching should be used.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_DD_P_EnableCachingOnClient")]
        public bool EnableCachingOnClient
        {
            get { return RunBot.GetValue(31, false); }
            set { RunBot.SetValue(31, value); }
        }

        /// <summary>
        /// Gets or sets the number of milliseconds to wait before results are filtered upon the AutoFilterQueryType property.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoFilterTimeoutMs")]
        [DefaultValue(ContainerHeight)]
        public int AutoFilterTimeoutMs
        {
            // The default wait is 200 ms. The constant is shared with the container height.
            get { return RunBot.GetValue(30, ContainerHeight); }
            set { RunBot.SetValue(30, value); }
        }

        /// <summary>
        /// Gets or sets the sort order of the auto filtered results.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoFilterSortOrder")]
        [DefaultValue(DropDownAutoFilterSortOrder.None)]
        public DropDownAutoFilterSortOrder AutoFilterSortOrder
        {
            get { return (DropDownAutoFilterSortOrder)RunBot.GetValue(17, DropDownAutoFilterSortOrder.None); }
            set { RunBot.SetValue(17, value); }
        }

        /// <summary>
        /// Gets or sets a value which determines whether the editor is automatically filling the input with the content of first match
        /// Only works when AutoFilter is enabled.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableAutoCompleteFirstMatch")]
        [DefaultValue(true)]
        public bool EnableAutoCompleteFirstMatch
        {
            get { return RunBot.GetValue(18, true); }
            set { RunBot.SetValue(18, value); }
        }

        /// <summary>
        /// Determines whether the dropdown should support the Load On Demand functionality.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_DD_P_EnableLoadOnDemand")]
        public bool EnableLoadOnDemand
        {
            get { return RunBot.GetValue(19, false); }
            set { RunBot.SetValue(19, value); }
        }

        /// <summary>
        /// The messsage displayed when the creation is in progress
        /// </summary>
        [LocalizedDescription("LD_DD_P_LoadingItemsMessageText")]
        [DefaultValue((string)null)]
        public string LoadingItemsMessageText
        {
            get { return RunBot.GetValue(35, DefaultValue); }
            set { RunBot.SetValue(35, value); }
        }

        /// <summary>
        /// Gets or sets a value determining whether the dropdown container should be closed after the blur of the editor.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableClosingDropDownOnBlur")]
        public bool EnableClosingDropDownOnBlur
        {
            get { return RunBot.GetValue(29, true); }
            set { RunBot.SetValue(29, value); }
        }

        /// <summary>
        /// Gets or sets the text field of the bound data source.
        /// </summary>
        [LocalizedDescription("LD_DD_P_TextField")]
        [DefaultValue("")]
        public string TextField 
        {
            get
            {
                // A TextField set on DropDownItemBinding is used when the control's own key is
                // empty.
                if ((RunBot.GetValue(_displayTextFieldKey, string.Empty) == string.Empty) &&
                    this.DropDownItemBinding.TextField != string.Empty)
                {
                    return this.DropDownItemBinding.TextField;
                }
                return RunBot.GetValue(_displayTextFieldKey, string.Empty);
            }

            set
            {
                RunBot.SetValue(_displayTextFieldKey, value);
                this.DropDownItemBinding.TextField = value;
            }
        }

        /// <summary>
        /// Gets or sets the value field of the bound data source.
        /// </summary>
        [LocalizedDescription("LD_DD_P_ValueField")]
        [DefaultValue("")]
        public string ValueField
        {
            get
            {
                if (RunBot.GetValue(_displayValueFieldKey, string.Empty) == string.Empty && 
                    this.DropDownItemBinding.ValueField != string.Empty)
                {
                    return this.DropDownItemBinding.ValueField;
                }
                return RunBot.GetValue(_displayValueFieldKey, string.Empty);
            }
            set
            {
                // The setter stores an empty string and not the value, so the getter always falls
                // through to DropDownItemBinding.ValueField.
                RunBot.SetValue(_displayValueFieldKey, string.Empty);
                this.DropDownItemBinding.ValueField = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the current page of the DropDown.
        /// </summary>
        [LocalizedDescription("LD_DD_P_CurrentPage")]
        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentPage
        {
            get { return RunBot.GetValue("DD0", 0); }
            set { RunBot.SetValue("DD0", value); }
        }

        /// <summary>
        /// Gets or sets the duration of the animations of the dropdown.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownAnimationsDuration")]
        [DefaultValue(500)]
        public int DropDownAnimationDuration
        {
            get { return RunBot.GetValue(26, 500); }
            set { RunBot.SetValue(26, value); }
        }

        /// <summary>
        /// Determines whether animations should be supported for the dropdown.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableAnimations")]
        public bool EnableAnimations
        {
            get { return RunBot.GetValue(39, true); }
            set { RunBot.SetValue(39, value);  }
        }

        /// <summary>
        /// Gets or sets the style of the animations.
        /// </summary>
        [DefaultValue(DropDownAnimationTypes.Linear)]
        [LocalizedDescription("LD_DD_P_DropDownAnimationType")]
        public DropDownAnimationTypes DropDownAnimationType
        {
            get { return (DropDownAnimationTypes)RunBot.GetValue(34, DropDownAnimationTypes.Linear); }
            set { RunBot.SetValue(34, value); }
        }

        /// <summary>
        /// Gets or sets where the drop should the container should be placed relative to the editor.
        /// </summary>
        [DefaultValue(DropDownOrientation.BottomLeft)]
        [LocalizedDescription("LD_DD_P_DropDownOrientation")]
        public DropDownOrientation DropDownOrientation
        {
            get { return (DropDownOrientation)RunBot.GetValue(27, DropDownOrientation.BottomLeft); }
            set { RunBot.SetValue(27, value); }
        }

        /// <summary>
        /// Determines whether iggrid should be placed as a sibling to the body.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableDropDownAsChild")]
        public bool EnableDropDownAsChild
        {
            get { return RunBot.GetValue(42, true); }
            set { RunBot.SetValue(42, value); }
        }

        /// <summary>
        /// Determines whether JavaScript will be used to render anchors from data source.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableRenderingAnchors")]
        public bool EnableRenderingAnchors
        {
            get { return RunBot.GetValue("dd_renderAnchors", true); }
            set { RunBot.SetValue("dd_renderAnchors", value); }
        }

        /// <summary>
        /// Gets or sets the width in pixels of the dropdown container.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownContainerWidth")]
        [DefaultValue(typeof(Unit), "0")]
        public Unit DropDownContainerWidth
        {
            get { return (Unit)RunBot.GetValue(20, ContainerWidth); }
            set { RunBot.SetValue(20, (int)value.Value); }
        }

        /// <summary>
        /// Gets or sets the height, in pixels, of a dropdown's overflow container.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownContainerHeight")]
        [DefaultValue(typeof(Unit), "200")]
        public Unit DropDownContainerHeight
        {
            get { return (Unit)RunBot.GetValue(21, ContainerHeight); }
            set { RunBot.SetValue(21, (int)value.Value); }
        }

        /// <summary>
        /// Determines whether matching should be case sensitive when AutoFilter is enabled.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableCaseSensitivity")]
        [DefaultValue(false)]
        public bool EnableCaseSensitivity
        {
            get { return RunBot.GetValue(22, false); }
            set { RunBot.SetValue(22, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_Enabled")]
        [Themeable(false)]
        [Bindable(true)]
        public override bool Enabled
        {
            get
            {
                // The disabled state shown on the client is kept in sync with base.Enabled on
                // every read, including changes made through the base class.
                bool enabled = RunBot.GetValue(48, true);

                if (enabled != base.Enabled)
                    RunBot.SetValue(48, base.Enabled);

                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                RunBot.SetValue(48, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="T:Infragistics.Web.UI.AjaxIndicator"/> object of the control.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DD_P_AjaxIndicator")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AjaxIndicator AjaxIndicator
        {
            get { return this.RunBot.AjaxIndicator; }
        }

        /// <summary>
        /// Gets a value which indicates state of the AjaxIndicator.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeAjaxIndicator()
        {
            return !this.AjaxIndicator.IsEmpty;
        }

        /// <summary>
        /// Resets the state of the AjaxIndicator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator()
        {
            this.AjaxIndicator.Reset();
        }

        /// <summary>
        /// Returns or sets the template which defines the caption header of the drop down list.
        /// </summary>
        [TemplateContainer(typeof(TemplateContainer))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [Bindable(false)]
        [LocalizedDescription("LD_DD_P_HeaderTemplate")]
        public virtual ITemplate HeaderTemplate
        {
            get { return this._headerTemplate.Template; }
            set
            {
                this._headerTemplate.Template = value;
                this.RunBot.InstantiateTemplate(this._headerTemplate, this._headerTemplate.Template);
            }
        }

        /// <summary>
        /// Returns or sets the template which defines the caption footer of the drop down list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_FooterTemplate")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(TemplateContainer))]
        [Bindable(false)]
        public virtual ITemplate FooterTemplate
        {
            get { return this._footerTemplate.Template; }
            set
            {
                this._footerTemplate.Template = value;
                this.RunBot.InstantiateTemplate(this._footerTemplate, this._footerTemplate.Template);
            }
        }

        /// <summary>
        /// Returns or sets the template which defines the loading... message that occurs when there is a request to the server. 
        /// </summary>
        [LocalizedDescription("LD_DD_P_LoadingItemsMessageTemplate")]
        [TemplateContainer(typeof(TemplateContainer))]
        [Browsable(false)]
        [Bindable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual ITemplate LoadingItemsMessageTemplate
        {
            get { return this._loadingMessageTemplate.Template; }
            set
            {
                this._loadingMessageTemplate.Template = value;
                this.RunBot.InstantiateTemplate(this._loadingMessageTemplate, this._loadingMessageTemplate.Template);
            }
        }

        /// <summary>
        /// Returns the template object used for the templated footer header area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual DropDownCaptionArea HeaderTemplateObject
        {
            get { return this._headerTemplate; }
            set { this._headerTemplate = value; }
        }

        /// <summary>
        ///  Returns the template object used for the templated footer caption area.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual DropDownCaptionArea FooterTemplateObject
        {
            get { return this._footerTemplate; }
            set { this._footerTemplate = value; }
        }

        /// <summary>
        /// Returns the template object used for the templated loading message area.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DropDownCaptionArea LoadingItemsMessageTemplateObject
        {
            get { return this._loadingMessageTemplate; }
            set { this._loadingMessageTemplate = value; }
        }

        /// <summary>
        /// Returns the ItemBinding object of the control. This is the object which you need to use to set up data binding settings.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownItemBinding")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("LC_Data")]
        public DropDownItemBinding DropDownItemBinding
        {
            get
            {
                return this.ItemBinding as DropDownItemBinding;
            }
        }

        internal void CallOnItemBound(DropDownItemBoundEventArgs args)
        {
            this.OnItemBound(args);
        }

        #endregion //Public properties

        #region Client

        /// <summary>
        /// Gets an instance of <see cref="Infragistics.Web.UI.ListControls.DropDownClientEvents">ClientEvents</see> class. 
        /// This is used to specify the name of the client-side event handler that gets invoked when the respective client-side event is fired.
        /// </summary>
        /// <value>An instance of <see cref="Infragistics.Web.UI.ListControls.DropDownClientEvents">DropDownClientEvents</see> class. </value>
        [LocalizedCategory("LC_Behavior")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_ClientEvents")]
        public DropDownClientEvents ClientEvents
        {
            get { return (DropDownClientEvents)this.GetClientEventsObject(); }
        }
        
        /// <summary>
        /// Creates the object that tracks and manages client events for the Dropdown.
        /// </summary>
        /// <returns>The newly created instance of DropDownClientEvents</returns>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new DropDownClientEvents(this, this.IsTrackingViewState);
        }

        /// <summary>
        /// Creates the renderer. It knows how to draw the control for the target platform.
        /// </summary>
        /// <returns>In case the Dropdown needs to render on the client a DropDownClientRenderer is returned.
        /// Otherwise the returned result is a DropDownRenderer instance.
        /// </returns>
        protected override RendererBase CreateRenderer()
        {
            if (this.EnableClientRendering == true && this.DesignMode == false)
            {
                return new DropDownClientRenderer();
            }

            return new DropDownRenderer();
        }
         #endregion //Client

        #region Events

        /// <summary>
        /// Allows server-side code to retrieve the list of all event delegates. 
        /// These are the methods called when an event has been raised. 
        /// </summary>
        protected internal virtual EventHandlerList DropDownEvents
        {
            get
            {
                return this.Events;
            }
        }

        #region Methods

        /// <summary>
        /// Raises OnInit event of the base class, after that register control state
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Control state carries CurrentValue, CurrentPage and LastPageIndex even when view
            // state is disabled.
            this.Page.RegisterRequiresControlState(this);
        }

        /// <summary>
        /// Raises OnPreRender event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // The grid editor is bound with its stored data source, and the ID is then cleared
            // again so the base control does not rebind on its own.
            if (this._isGridEditor && !String.IsNullOrEmpty(this._dataSourceID))
            {
                // set the data source on pre-render, so that the column form editor can provide data from a diffe
                base.DataSourceID = this._dataSourceID;
                this.DataBind();
                base.DataSourceID = String.Empty;
            }

            // Keeps the stored index in sync with the index found from the Selected flags before
            // rendering.
            if (this.SelectedItemIndex != RunBot.GetValue(7, DefaultSelectedItemIndex))
            {
                RunBot.SetValue(7, this.SelectedItemIndex);
            }

            // if the selection is set by a selectedValue and there is no data bounding to the control
            // then we should set the current value to the text of the selected item(s)
            if (String.IsNullOrEmpty(this.DataSourceID) || this.DataSource==null) 
            {
                if (Items.Count > 0 && EnableMultipleSelection && this.SelectedItems.Count > 0)
                {
                    ConstructCurrentValue();
                }
            }

            base.OnPreRender(e);

            // Modes other than DropDown and ReadOnlyList must always show a value. With no
            // selection, the first item is selected.
            if (this.DisplayMode != DropDownDisplayMode.DropDown && this.DisplayMode != DropDownDisplayMode.ReadOnlyList)
            {
                // if the dropdown is configured for databinding, it is possible to get one more "pre-render" and by then the selectedIndex to be reset to 0
                // so here we need to check if there are allready Items and the current SelectedIndex is -1 then reset the SelectedIndex to 0

                if ( (SelectedItemIndex == -1 && Items.Count > 0 && !EnableMultipleSelection) ||
                     ( EnableMultipleSelection && this.SelectedItems.Count == 0  && Items.Count > 0)
                   )
                {
                    SelectedItemIndex = 0;
                    this.SelectedValue = this.Items[0].Value;                    
                }
            }
        }

        /// <summary>
        /// Binds the data source to the WebDropDown, applying the auto filtering, paging and load on demand settings.
        /// </summary>
        public override void DataBind()
        {
            // Clearing and rebinding Items drops the Selected flags. In load-on-demand
            // multi-select, the selected indexes are recorded so they can be reapplied after
            // binding.
            if (this.EnableLoadOnDemand && this.EnableMultipleSelection)
            {
                this._selectedBeforeLoD = new List<int>();
                foreach (DropDownItem item in this.SelectedItems)
                {
                    if (item != null)
                    {
                        this._selectedBeforeLoD.Add(item.Index);
                    }
                }
            }

            this.OnDataBinding(EventArgs.Empty);

            if (this.DataSource == null && this.DataSourceID.Length == 0)
            {
                return;
            }

            string oldRowFilter = string.Empty;
            // The current RowFilter is saved so the temporary autofilter can be undone at the end
            // and does not leak into later binds.
            if (this.EnableAutoFiltering == AutoFiltering.Server)
            {
                oldRowFilter = this.GetDataView().OwnerDataSource.RowFilter;
            }

            this.Items.Clear();

            DataSourceObjectView dataView = this.GetDataView();
            if (dataView == null)
            {
                return;
            }

            dataView.OwnerDataSource.StartRowIndex = 0;

            bool isItemsRequested = false;
            // An itemsRequested event queued by a callback means the page is supplying the items.
            // In that case the built-in server filter is skipped.
            foreach (Pair eventPair in this.RunBot.EventList)
            {
                if (eventPair.First is string && (string)eventPair.First == "itemsRequested")
                {
                    isItemsRequested = true;
                    break;
                }
            }

            // The built-in filter is applied only when no ItemsRequested handler is attached.
            // CustomFilterValue overrides the stored previous filter text when it is set.
            if (!isItemsRequested && this.EnableAutoFiltering == AutoFiltering.Server && this.DropDownEvents[ServerEvent_ItemsRequested] == null)
            {
                string filter;
                if (this.CustomFilterValue == null)
                {
                    filter = this.GetFilterRuleString(this.TextField, this.PreviousFilterValue);
                }
                else
                {
                    filter = this.GetFilterRuleString(this.TextField, this.CustomFilterValue);
                }
                this.GetDataView().OwnerDataSource.RowFilter = filter;
            }

            // With EmptyList behavior and no typed text, the control is marked as bound with no
            // items and no data is fetched. Items were already cleared above.
            if (this.EmptyFilterBehavior == EmptyFilterBehavior.EmptyList && this.EnableAutoFiltering == AutoFiltering.Server && string.IsNullOrEmpty(this.CurrentValue))
            {
                this.RequiresDataBinding = false;
                this.MarkAsDataBound();
                this.OnDataBound(EventArgs.Empty);
                return;
            }

            if (this.EnablePaging || this.EnableLoadOnDemand)
            {
                // MaximumRows is reset to 0 so DataBinding chooses between the load-on-demand
                // window and the page-size window, not the previous window.
                dataView.OwnerDataSource.MaximumRows = 0;
                DataBinding(this, new EventArgs());
            }

            if (this.AutoFilterSortOrder != DropDownAutoFilterSortOrder.None)
            {
                this.GetDataView().OwnerDataSource.Sort = this.Sort;
            }

            // A DataSource object and a DataSourceID set at the same time are rejected, as in
            // other ASP.NET data controls.
            if (this.DataSource != null && this.DataSourceID.Length > 0)
            {
                throw new InvalidOperationException(SR.GetString("DataBot_MultipleDataSources", new object[] { this.ID }));
            }

            if (this.DataSource == null && this.DataSourceID.Length == 0)
            {
                return;
            }

            this.DataBindingManager.DataBind(this.GetDataSourceObject());

            if (this.EnableAutoCompleteFirstMatch && this.Page != null)
            {
                if (this.Page.IsPostBack || this.Page.IsCallback)
                {
                    // Paging requests only move between pages, so they must not autocomplete the
                    // typed text or select a match.
                    if (!this._isPagingRequest)
                    {
                        this.AutoCompleteFirstMatch();
                        this._isPagingRequest = false;
                    }
                }
            }

            // This runs for every bind except "more results" load on demand. It restores a
            // selection the code set before binding (SelectedItemIndex and SelectedValue set the
            // _isUserSet flags). Otherwise, on a postback that did not come from server
            // autofiltering, it drops the stale selection and text.
            if (!this._isLoadOnDemand)
            {
                this._isLoadOnDemand = false;
                this.ActiveItemIndex = DefaultSelectedItemIndex;

                int storedIndex = RunBot.GetValue(7, DefaultSelectedItemIndex);
                if (storedIndex != DefaultSelectedItemIndex && this._isUserSet)
                {
                    this.SelectedItemIndex = storedIndex;
                }
                else
                {
                    RunBot.SetValue(7, DefaultSelectedItemIndex);
                    if (!this._isAutoFilterOnServer && this.Page != null && this.Page.IsPostBack)
                    {
                        this.CurrentValue = null;
                        this.ClearSelectionInternal();
                        this._isAutoFilterOnServer = false;
                    }
                }

                string storedValue = RunBot.GetValue("cachedSelectedValue", DefaultSelectedValue);
                if (storedValue != DefaultSelectedValue && this._isSelectedValueUserSet)
                {
                    this.SelectedValue = storedValue;
                }
                else
                {
                    RunBot.SetValue("cachedSelectedValue", DefaultSelectedValue);
                    if (!this._isAutoFilterOnServer && this.Page != null && this.Page.IsPostBack)
                    {
                        this.CurrentValue = null;
                        this.ClearSelectionInternal();
                        this._isAutoFilterOnServer = false;
                    }
                }
            }

            // Reapplies the indexes captured at the start. Indexes that are now past the end of
            // the rebound list are skipped.
            if (this.EnableLoadOnDemand && this.EnableMultipleSelection && this._selectedBeforeLoD != null && this._selectedBeforeLoD.Count > 0)
            {
                foreach (int index in this._selectedBeforeLoD)
                {
                    if (index < this.Items.Count && index >= 0)
                    {
                        this.Items[index].Selected = true;
                    }
                }
            }

            this.RequiresDataBinding = false;
            this.MarkAsDataBound();
            this.OnDataBound(EventArgs.Empty);

            // In multi-select, the editor text is rebuilt from the reapplied selection.
            if (this.EnableMultipleSelection && this.SelectedItems != null && this.SelectedItems.Count > 0)
            {
                this.ConstructCurrentValue();
            }

            // Restores the filter saved before binding, so the next bind starts from the caller's
            // filter.
            if (this.EnableAutoFiltering == AutoFiltering.Server)
            {
                this.GetDataView().OwnerDataSource.RowFilter = oldRowFilter;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_PageCount")]
        public int PageCount
        {
            get { return CalculatePageCount(); }
        }

		/// <summary>
        /// Gets or sets the index of the last page with results.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_LastPageIndex")]
        public int LastPageIndex
        {
            get { return RunBot.GetValue(37, -1); }
            set { RunBot.SetValue(37, value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal string PreviousFilterValue
        {
            get { return RunBot.GetValue("dd_pfv", string.Empty); }
            set { RunBot.SetValue("dd_pfv", value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string CustomFilterValue { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        internal string OldFilterExpression
        {
            get { return RunBot.GetValue(OLDEXPRESSION, string.Empty); }
            set { RunBot.SetValue(OLDEXPRESSION, value); }
        }

        [LocalizedDescription("LD_DD_P_ShouldFireMultipleSelect")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShouldFireMultipleSelect
        {
            get { return RunBot.GetValue(38, false); }
            set { RunBot.SetValue(38, value); }
        }

        /// <summary>
        /// Page count is the record count divided by PageSize, rounded up, with a minimum of 1 once
        /// the count is known. For example, 45 rows at 20 per page give 3 pages and LastPageIndex
        /// 2. 0 rows give 1 page.
        /// </summary>
        private int CalculatePageCount()
        {
            if (this.RunBot.DesignMode)
            {
                // The designer has no real data, so it shows a fixed number of pages.
                return 5;
            }

            // Returning here avoids a division by zero when PageSize is 0. The PageSize setter
            // still accepts 0, because it rejects only negative values.
            if (this.PageSize == 0)
            {
                return 0;
            }

            Framework.Data.DataSourceObjectView dataSource = this.GetDataView();

            if (dataSource == null || dataSource.DataAdapter == null)
            {
                return 0;
            }

            var totalRowCount = dataSource.DataAdapter.GetRecordCount();

            // A negative count means the adapter cannot report a total, so paging reports no
            // pages.
            if (totalRowCount < 0)
            {
                return 0;
            }

            int pageCount = totalRowCount / this.PageSize;

            if (pageCount <= 0 || totalRowCount % this.PageSize > 0)
            {
                pageCount++;
            }

            // This is a side effect of a getter. Every read of PageCount rewrites LastPageIndex,
            // which nextPage and lastPage depend on.
            this.LastPageIndex = pageCount - 1;

            return pageCount;
        }

        protected override System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            DataSourceSelectArguments arguments = new DataSourceSelectArguments();

            if (this.DesignMode)
            {
                arguments.RetrieveTotalRowCount = true;
            }

            else
            {
                DataSourceObjectView dataView = this.GetDataView();
                if (dataView != null)
                {
                    dataView.FillSelectArguments(arguments);
                }
            }

            return arguments;
        }

        protected override void CreateChildControls()
        {
            this.EnsureDataBound();
            base.CreateChildControls();
        }

        protected override void EnsureChildControls()
        {
            // Child controls are created only when data is present or can be restored from data
            // view state on postback. Without that, creating them would bind to nothing.
            if (this.HasDataSource || (this.Page != null && this.Page.IsPostBack && this.EnableDataViewStateInternal))
            {
                base.EnsureChildControls();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets a value indicating whether a data source is assigned.
        /// </summary>
        /// <remarks>
        /// Gets a value indicating whether the <see cref="WebDropDown"/> object has a non empty bound data source assigned.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasDataSource
        {
            get { return !string.IsNullOrEmpty(this.DataSourceID) || this.DataSource != null; }
        }
        #endregion

        #region Declared here to be called through datasource

        private void DataBound(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called from DataBind when paging or load on demand is on. It sets the row window before
        /// the data is fetched. DataBind resets StartRowIndex to 0 and MaximumRows to 0 first, so
        /// the += and the MaximumRows &gt; 0 branch see those values.
        /// </summary>
        private void DataBinding(object sender, EventArgs e)
        {
            Framework.Data.DataSourceObject dataSource = this.GetDataView().OwnerDataSource;

            if (this.EnablePaging)
            {
                // Paging fetches one page. For example, with CurrentPage 2 and PageSize 20 it
                // starts at row 40 and takes PageSize rows.
                dataSource.StartRowIndex += this.CurrentPage * this.PageSize;
            }
            else
            {
                dataSource.StartRowIndex = 0;
            }

            int index = dataSource.StartRowIndex;

            if (dataSource.MaximumRows > 0)
            {
                // When a window already exists, it is trimmed so it ends at the end of the current
                // page.
                if (this.CurrentPage * this.PageSize < index + dataSource.MaximumRows)
                {
                    dataSource.MaximumRows = (this.CurrentPage + 1) * this.PageSize - dataSource.StartRowIndex;
                }
            }
            else if (this.EnableLoadOnDemand)
            {
                // Load on demand always starts at row 0 and grows the window so all pages so far
                // are rebound together. For example, CurrentPage 2 with PageSize 20 takes 60 rows.
                dataSource.MaximumRows = (this.CurrentPage + 1) * this.PageSize;
            }
            else
            {
                dataSource.MaximumRows = this.PageSize;
            }

			// Reading PageCount queries the record count again and refreshes LastPageIndex for the
			// pager.
			this.LastPageIndex = this.PageCount - 1;
        }
        #endregion //Declared here to be called through datasource

        #endregion //Events

        #region Protected

        #region Events
        /// <summary>
        /// Occurs when the editor's value has changed.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ValueChanged")]
        public event DropDownValueChangedEventHandler ValueChanged
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ValueChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ValueChanged, value);
            }
        }

        /// <summary>
        /// Occurs when a selection is made inside the dropdown container.
        /// </summary>
        [LocalizedDescription("LD_DD_E_SelectionChanged")]
        public event DropDownSelectionChangedEventHandler SelectionChanged
        {
            add
            {
                this.Events.AddHandler(ServerEvent_SelectionChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_SelectionChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the server should populate the drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemsRequested")]
        public event DropDownItemsRequestedEventHandler ItemsRequested
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemsRequested, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemsRequested, value);
            }
        }

        /// <summary>
        /// Occurs when new DropDownItem is added.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemAdded")]
        public event DropDownItemAddedEventHandler ItemAdded
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemAdded, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemAdded, value);
            }
        }

        /// <summary>
        /// Occurs when a given DropDownItem is removed.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemRemoved")]
        public event DropDownItemRemovedEventHandler ItemRemoved
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemRemoved, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemRemoved, value);
            }
        }

        /// <summary>
        /// Occurs when a new DropDownItem is inserted.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemInserted")]
        public event DropDownItemInsertedEventHandler ItemInserted
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemInserted, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemInserted, value);
            }
        }

        /// <summary>
        /// Occurs when a new DropDownItem is being bound to the dropdown.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemBound")]
        public event DropDownItemBoundEventHandler ItemBound
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemBound, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemBound, value);
            }
        }

        #endregion //Events

        #region Methods
        /// <summary>
        /// Method for Event "ValueChanged"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnValueChanged(DropDownValueChangedEventArgs e)
        {
            DropDownValueChangedEventHandler handler = this.Events[ServerEvent_ValueChanged] as DropDownValueChangedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "SelectionChanged"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnSelectionChanged(DropDownSelectionChangedEventArgs e)
        {
            DropDownSelectionChangedEventHandler handler = this.Events[ServerEvent_SelectionChanged] as DropDownSelectionChangedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "ItemsRequested"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemsRequested(DropDownItemsRequestedEventArgs e)
        {
            DropDownItemsRequestedEventHandler handler = this.Events[ServerEvent_ItemsRequested] as DropDownItemsRequestedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "ItemAdded"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemAdded(DropDownItemAddedEventArgs e)
        {
            DropDownItemAddedEventHandler handler = this.Events[ServerEvent_ItemAdded] as DropDownItemAddedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "ItemRemoved"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemRemoved(DropDownItemRemovedEventArgs e)
        {
            DropDownItemRemovedEventHandler handler = this.Events[ServerEvent_ItemRemoved] as DropDownItemRemovedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "ItemInserted"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemInserted(DropDownItemInsertedEventArgs e)
        {
            DropDownItemInsertedEventHandler handler = this.Events[ServerEvent_ItemInserted] as DropDownItemInsertedEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method for Event "ItemBound"
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemBound(DropDownItemBoundEventArgs e)
        {
            DropDownItemBoundEventHandler handler = this.Events[ServerEvent_ItemBound] as DropDownItemBoundEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal override ObjectCollection CreateItemsCollection(CollectionUIObject item)
        {
            return new DropDownItemCollection();
        }

        protected internal override CollectionUIObject CreateItem()
        {
            return new DropDownItem();
        }

        internal CollectionUIObject CallCreateItem()
        {
            return this.CreateItem();
        }

        protected override Framework.Data.DataBindingManager CreateDataBindingManager(WebControl control)
        {
            return new DropDownDataBindingManager(control);
        }

        protected override Framework.Data.DataBinding CreateDataBinding()
        {
            return new DropDownItemBinding(this);
        }

        #region Callback

        /// <summary>
        /// Handles an AJAX callback. Context "type" selects the action, and a missing type is
        /// treated as "autopostback". Add, remove, insert and itemsRequested queue events in
        /// RunBot.EventList and do not raise them here. The paging types rebind right away.
        /// </summary>
        protected override void CallbackCreated(CallbackObject callbackObject)
        {
            if (!callbackObject.Context.ContainsKey("type"))
            {
                callbackObject.Context["type"] = "autopostback";
            }

            string state = (string)callbackObject.Context["type"];

            List<DropDownItem> newItems = new List<DropDownItem>();

            if (state == "add") // adding
            {
                DropDownItem newItem = new DropDownItem();
                string propsStr = (string)callbackObject.Context["props"];
                JavaScriptSerializer js = new JavaScriptSerializer();

                Dictionary<string, object> props = js.DeserializeObject(propsStr) as Dictionary<string, object>;

                // An empty or unparsable props payload adds no item and raises no event.
                if (props != null && props.Count > 0)
                {
                    newItem.LoadCallbackProps(props);

                    this.Items.Add(newItem);

                    newItems.Add(newItem);

                    DropDownItemAddedEventArgs eargs = new DropDownItemAddedEventArgs(newItem);

                    RunBot.EventList.Add(new Pair("added", eargs));
                }
            }

            else if (state == "remove") // removing
            {
                // The index comes from the client without a range check, so an index outside Items
                // fails on the indexer.
                int i = (int)callbackObject.Context["index"];
                var removed = this.Items[i];
                this.Items.RemoveAt(i);

                DropDownItemRemovedEventArgs eargs = new DropDownItemRemovedEventArgs(removed);

                RunBot.EventList.Add(new Pair("removed", eargs));
            }

            else if (state == "insert") // inserting
            {
                DropDownItem newItem = new DropDownItem();
                int index = (int)callbackObject.Context["index"];

                string propsStr = (string)callbackObject.Context["props"];
                JavaScriptSerializer js = new JavaScriptSerializer();

                Dictionary<string, object> props = js.DeserializeObject(propsStr) as Dictionary<string, object>;

                if (props != null && props.Count > 0)
                {
                    newItem.LoadCallbackProps(props);

                    this.Items.Insert(index, newItem);

                    newItems.Add(newItem);

                    DropDownItemInsertedEventArgs eargs = new DropDownItemInsertedEventArgs(newItem, index);

                    RunBot.EventList.Add(new Pair("inserted", eargs));
                }
            }

            else if (state == "itemsRequested") // lod
            {
                // This flag stops DataBind from clearing CurrentValue and the selection during the
                // rebind that follows server autofiltering.
                this._isAutoFilterOnServer = true;

                string propsStr = (string)callbackObject.Context["props"];
                JavaScriptSerializer js = new JavaScriptSerializer();
                var props = js.DeserializeObject(propsStr) as Dictionary<string, object>;
                string val = null;

                if (props != null && props.Count > 0)
                {
                    foreach (var prop in props)
                    {
                        var stateData = prop.Value as object[];

                        // Client state arrives as [key, value] pairs, and key 28 carries the
                        // filter text. The value is read from index 1, so a pair with only a key
                        // fails at that read.
                        if (stateData.Length > 0 && stateData[0] is int && (int)stateData[0] == 28)
                        {
                            val = stateData[1] as string;
                        }
                    }
                }
                else
                {
                    val = RunBot.GetValue(28, DefaultValue);
                }

                if (val == null)
                {
                    // Falls back to the editor text, which the client sends URI-escaped.
                    val = this.CurrentValue == null ? string.Empty : Uri.UnescapeDataString(this.CurrentValue);
                }
       
                var args = new DropDownItemsRequestedEventArgs(val);

                RunBot.EventList.Add(new Pair("itemsRequested", args));
                      
                // The one-shot filter text is cleared so a later request does not reuse it.
                RunBot.SetValue(28, null);
            }
            else if (state == "pagerMoreResults")
            {            
                // The flag makes DataBind skip the selection reset, so items loaded earlier keep
                // their state while the window grows by one page.
                this._isLoadOnDemand = true;
                this.CurrentPage = this.CurrentPage + 1;
                DataBind();          
            }
            else if(state == "gotoPage") // add refreshed items
            {
                this._isPagingRequest = true;
                var value = (string)callbackObject.Context["value"];
                if (value == this.PagerSettings.FirstPageText)
                {
                    this.CurrentPage = 0;
                }
                else if(value == this.PagerSettings.LastPageText)
                {
                    this.CurrentPage = LastPageIndex;
                }
                else
                {

                    // The pager shows pages counted from 1 and CurrentPage counts from 0. For
                    // example, "3" becomes CurrentPage 2. Text that is not a number and is not the
                    // first or last page text makes int.Parse throw.
                    var i = int.Parse((string)callbackObject.Context["value"]);

                    // first page index starts from 0
                    // but displayed as 1
                    // because indexes are vissibile and in a form which is easily understandable
                    // that's why here a translation should be made
                    // before fetching the results             

                    this.CurrentPage = i - 1;
                }
                DataBind();
            }
            else if(state == "prevPage") // add refreshed items
            {
                this._isPagingRequest = true;
                if (this.CurrentPage - 1 >= 0)
                {
                    this.CurrentPage = this.CurrentPage - 1;
                }
                DataBind();
            }
            else if (state == "nextPage") // add refreshed items
            {
                this._isPagingRequest = true;
                // At the last page, nothing is rebound. LastPageIndex is the value computed during
                // the previous bind.
                if ((this.CurrentPage + 1) <= LastPageIndex)
                {
                    this.CurrentPage = this.CurrentPage + 1;
                    DataBind();
                }
            }
            else if (state == "firstPage") // add refreshed items
            {
                this._isPagingRequest = true;
                this.CurrentPage = 0;
                DataBind();
            }
            else if (state == "lastPage") // add refreshed items
            {
                this._isPagingRequest = true;
                this.CurrentPage = LastPageIndex;
                DataBind();
            }

            // The new items are passed to CallbackRender through the context, which returns their
            // FullAddress values to the client.
            if (newItems.Count > 0)
            {
                callbackObject.Context.Add("newItems", newItems);
            }
        }

        /// <summary>
        /// The return list holds, in order: the client state, the items HTML, the pager HTML only
        /// when paging is on, and the new item addresses only when an item was added or inserted.
        /// The client relies on this position order.
        /// </summary>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            if (!callbackObject.Context.ContainsKey("type"))
            {
                callbackObject.Context["type"] = "autopostback";
            }

            string state = (string)callbackObject.Context["type"];

            List<DropDownItem> newItems = null;

            if (callbackObject.Context.ContainsKey("newItems"))
            {
                newItems = callbackObject.Context["newItems"] as List<DropDownItem>;
            }

            StringBuilder sbState = new StringBuilder();

            ((IClientState)this.RunBot).WriteClientState(sbState);

            callbackObject.ReturnList.Add(sbState.ToString());

            StringWriter writer = new StringWriter();
            HtmlTextWriter htmWriter = new HtmlTextWriter(writer);

            if (state.Equals("itemsRequested") ||
                state.Equals("add") ||
                state.Equals("remove") ||
                state.Equals("insert") ||
                state.Equals("autopostback"))
            {
                // Casts Renderer to DropDownRenderer. When client rendering gives a renderer of
                // another type, the cast throws.
                this.RunBot.InitializeXAttributes();
                ((DropDownRenderer)Renderer).RenderItems(htmWriter, false);
            }
            else if (state.Equals("pagerMoreResults") || state.Equals("prevPage") 
                || state.Equals("nextPage") || state.Equals("gotoPage") 
                || state.Equals("firstPage") || state.Equals("lastPage"))
            {
                this.RunBot.InitializeXAttributes();

                // "More results" renders only the items to append. The other paging requests
                // rerender the whole list.
                if (state.Equals("pagerMoreResults"))
                {
                    ((DropDownRenderer)Renderer).RenderLoadOnDemandItems(htmWriter);
                }
                else
                {
                    ((DropDownRenderer)Renderer).RenderItems(htmWriter, false);
                }
            }

            callbackObject.ReturnList.Add(writer.ToString());

            // return pager info
            if (this.EnablePaging)
            {
                var pager = new StringWriter();
                HtmlTextWriter sw = new HtmlTextWriter(pager);
                ((DropDownRenderer)this.Renderer).RenderPager(sw);
                callbackObject.ReturnList.Add(pager.ToString());
            }

            if (newItems != null)
            {
                string[] idResult = new string[newItems.Count];

                for (int i = 0; i < newItems.Count; i++)
                {
                    idResult[i] = newItems[i].FullAddress;
                }

                callbackObject.ReturnList.Add(idResult);
            }
        }
        #endregion //Callback

        #endregion //Methods

        #endregion //Protected

        #region Public

        #region Methods

        /// <summary>
        /// Clears the selection in the dropdown and the editor.
        /// </summary>
        public void ClearSelection()
        {
            this.ClearSelectionInternal();

            this.RunBot.SetValue(7, DefaultSelectedItemIndex);

            this.CurrentValue = DefaultValue;

            // The active-item flag is cleared on the item. An ActiveItemIndex outside Items throws
            // on the indexer.
            if (this.ActiveItemIndex != DefaultSelectedItemIndex)
            {
                this.Items[this.ActiveItemIndex].SetValue(9, false);
                RunBot.SetValue(41, DefaultSelectedItemIndex);
            }
        }

        private void ClearSelectionInternal()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i] != null)
                {
                    this.Items[i].Selected = false;
                }
            }
        }

        /// <summary>
        /// Finds the first item whose text starts with the typed text, using an ordinal
        /// case-sensitive or an invariant case-insensitive comparison, and copies its full text
        /// into the editor. The match is selected only when AutoSelectOnMatch is on. Empty input
        /// does nothing.
        /// </summary>
        internal void AutoCompleteFirstMatch()
        {
            if (this.CurrentValue == null || this.CurrentValue == string.Empty)
            {
                return;
            }
            if (this.EnableCaseSensitivity)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (this.Items[i].Text.StartsWith(this.CurrentValue))
                    {
                        this.CurrentValue = this.Items[i].Text;
                        if (this.AutoSelectOnMatch)
                        {
                            this.Items[i].Selected = true;
                            return;
                        }

                        break;
                    }
                }
            }

            else
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (this.Items[i].Text.ToLowerInvariant().StartsWith(this.CurrentValue.ToLowerInvariant()))
                    {
                        this.CurrentValue = this.Items[i].Text;
                        if (this.AutoSelectOnMatch)
                        {
                            this.Items[i].Selected = true;
                            return;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a DataView-style row filter on the given column from prev, or from CurrentValue
        /// when prev is null. A null or empty value gives "", which means no filter. Unknown query
        /// types also give "".
        /// </summary>
        internal string GetFilterRuleString(string columnKey, string prev)
        {
            string value = prev == null ? this.CurrentValue : prev;

            if (string.IsNullOrEmpty(value))
            {
                return "";
            }

            columnKey = this.SQLEncodeColumnName(columnKey);

            switch (this.AutoFilterQueryType)
            {
                case AutoFilterQueryTypes.StartsWith:
                    // Example: value abc on column Name gives [Name] LIKE 'abc%'. SQLEncode
                    // escapes the value first, so a % the user types matches itself and does not
                    // act as a wildcard.
                    return columnKey + " LIKE '" + this.SQLEncode(value) + "%'";

                case AutoFilterQueryTypes.Contains:
                    return columnKey + " LIKE '%" + this.SQLEncode(value) + "%'";

                case AutoFilterQueryTypes.DoesNotContain:
                    return columnKey + " NOT LIKE '%" + this.SQLEncode(value) + "%'";

                case AutoFilterQueryTypes.DoesNotEqual:
                    // A value that parses as an int is compared as a number with no quotes, for
                    // example 5 gives [Col]<>5. Only a value that parses as neither int nor float
                    // is quoted as a string.
                    int resultInt;
                    if (int.TryParse(value, out resultInt))
                    {
                        return columnKey + "<>" + resultInt;
                    }
                    float resultFloat;
                    if (float.TryParse(value, out resultFloat))
                    {
                        return columnKey + "<>" + resultFloat;
                    }
                    // The string branch only HTML-decodes the value and doubles the quotes.
                    // Brackets, % and * are left as typed, because <> is an exact comparison, not
                    // a LIKE pattern.
                    return columnKey + "<>" + "'" + HttpUtility.HtmlDecode(value).Replace("'", "''") + "'";

                case AutoFilterQueryTypes.EndsWith:
                    return columnKey + " LIKE '%" + this.SQLEncode(value) + "'";

                case AutoFilterQueryTypes.Equals:
                    int result;
                    if (int.TryParse(value, out result))
                    {
                        return columnKey + "=" + result;
                    }
                    float result1;
                    if (float.TryParse(value, out result1))
                    {
                        return columnKey + "=" + result1;
                    }
                    // Same quoting as the DoesNotEqual branch. For example, O'Neil becomes
                    // [Col]='O''Neil'.
                    return columnKey + "=" + "'" + HttpUtility.HtmlDecode(value).Replace("'", "''") + "'";
            }

            return "";
        }

        /// <summary>
        /// Wraps the column name in brackets so that names with spaces work. For example, Full Name
        /// becomes [Full Name].
        /// </summary>
        internal string SQLEncodeColumnName(string column)
        {
            column = column.Replace("]", "\\]");
            return "[" + column + "]";
        }

        /// <summary>
        /// Escapes user text for use inside a LIKE pattern. The text is HTML-decoded first, because
        /// the client sends it encoded.
        /// </summary>
        private string SQLEncode(string text)
        {
            text = HttpUtility.HtmlDecode(text);
            // Brackets are wrapped before %, * and ' are handled. The later [%] and [*]
            // replacements add brackets of their own, and this loop must not escape those. For
            // example, a[1] becomes a[[]1[]].
            if (text.Contains("[") || text.Contains("]"))
            {
                string encoded = string.Empty;
                for (int j = 0; j < text.Length; j++)
                {
                    if (text[j] == '[')
                    {
                        encoded += "[[]";
                    }
                    else if (text[j] == ']')
                    {
                        encoded += "[]]";
                    }
                    else
                    {
                        encoded += text[j];
                    }
                }
                text = encoded;
            }
            // Doubling the quote keeps the value inside the quoted literal that
            // GetFilterRuleString builds around it.
            text = text.Replace("'", "''");
            text = text.Replace("%", "[%]");
            text = text.Replace("*", "[*]");
            return text;
        }

        private void ConstructCurrentValue()
        {
            List<DropDownItem> selected = this.SelectedItems;

            StringBuilder val = new StringBuilder();

            string separator = this.MultiSelectValueDelimiter;

            // An empty delimiter falls back to a comma, so the texts are never run together. For
            // example, A and B become "A,B".
            if (string.IsNullOrEmpty(separator))
            {
                separator = MultiSelectDelimiter;
            }

            int i = 0;
            foreach (var item in selected)
            {
                if (i > 0)
                {
                    val.Append(separator);
                    val.Append(item.Text);
                }
                else
                {
                    val.Append(item.Text);
                }
                i++;
            }
            // No selected items leaves the existing CurrentValue unchanged, without clearing it.
            if (val.ToString()!= string.Empty)
            {
                this.CurrentValue = val.ToString();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        public string Sort
        {
            // Builds the sort from TextField. For example, Name DESC. With order None there is no
            // suffix, and DataBind does not apply a sort.
            get
            {
                StringBuilder builder = new StringBuilder(128);
                builder.Append(this.TextField);

                if (this.AutoFilterSortOrder == DropDownAutoFilterSortOrder.Descending)
                {
                    builder.Append(" DESC");
                }
                else if (this.AutoFilterSortOrder == DropDownAutoFilterSortOrder.Ascending)
                {
                    builder.Append(" ASC");
                }

                return builder.ToString();
            }
            set
            {
            }
        }

        #endregion //Public

        #region ControlState
        /// <summary>
        /// Gets the control's state
        /// </summary>
        protected internal object ControlState
        {
            get { return this._controlState; }
        }
        /// <summary>
        /// Loads the control's state.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadControlState(object savedState)
        {
            // Reads the values in the order SaveControlState writes them, including the third
            // element, LastPageIndex.
            if (savedState != null)
            {
                _controlState = (object[])savedState;
                CurrentValue = (string)_controlState[0];
                CurrentPage = (int)_controlState[1];
                LastPageIndex = (int)_controlState[2];
            }
        }

        /// <summary>
        /// Saves the control's state.
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // With no value and no NullText, the editor shows the first item, or the selected
            // item, so the posted value is not empty. This is skipped during load-on-demand
            // requests.
            if (!_isLoadOnDemand && CurrentValue == null && Items.Count > 0 && NullText == string.Empty) 
            {
                this.CurrentValue = this.Items[SelectedItemIndex == DefaultSelectedItemIndex ? 0 : SelectedItemIndex].Text;
            }

            // Save PageIndex in Control State for EnableDataViewState=FALSE scenarios.
            this._controlState = new object[] { CurrentValue, CurrentPage, this.LastPageIndex };
            return _controlState;
        }
        #endregion //ControlState
        #endregion //Public

        #region Internal

        internal bool EnableViewStateInternal
        {
            get
            {
                // Returns false when this control or any parent has view state disabled.
                for (Control c = this; c != null; c = c.Parent)
                {
                    if (c.EnableViewState == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// For OptimizeCollections mode support
        /// </summary>
        protected internal override bool IsOptimizeCollectionsStateSupported
        {
            get
            {
                return true;
            }
        }
        #endregion //Internal
    }
}
