using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;

using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

using System.Web.UI;

using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.IO;

using System.Drawing.Design;
using System.Xml;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	#region SummaryRow

	/// <summary>
	/// Represents behavior that configures and manages display of summaries in the <b>WebDataGrid</b>.
	/// </summary>
	[LocalizedDescription("BHVRD_FooterSummaries")]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_FooterSummaries")]

	public class SummaryRow : GridBehavior, IInheritableBehavior, IHierarchicalBehavior, IColumnSettings
	{
		private const string _buttonImageUrl = "igg_Sum.gif";
		private const string _buttonImageUrlHovered = "igg_SumHover.gif";
		private const string _buttonImageUrlPressed = "igg_SumPressed.gif";
		#region const
		private const string _emptyFooterText = "--";
		#endregion //const

		#region Member Variables

		internal const string BehaviorName = "SummaryRow";

		// Backing field for properties
		private GridBehaviorsImageButton _summaryButton;
		private SummaryRowSettings _settings;
		private ColumnSummaryInfoCollection _columnSummaries;
		private bool _drawDropDown;
		private bool? _prevShowFooterInternal;

		private GridBehaviorEvents.DataBoundHandler _dataBound;
		private GridBehaviorEvents.AfterGridRenderHandler _afterGridRender;
		private GridBehaviorEvents.PreRenderHandler _preRender;
		private GridBehaviorEvents.AfterFooterXslRenderHandler _afterFooterXslRender;
		private GridBehaviorEvents.DataBindingHandler _dataBinding;
		private GridBehaviorEvents.CaptionPostTextRenderedHandler _captionPostTextRenderedHandler;
		private GridBehaviorEvents.DataSourceAssigningHandler _dataSourceAssigningHandler;
		private GridBehaviorEvents.RenderingContentHandler _renderingContent;

		readonly RoleInfo[] _roleInfos = new RoleInfo[] {
			new RoleInfo("Summary", -1, null, 0), // main div element holding the summaries.
			new RoleInfo("SummaryButton", -1, null, 0), // image button element affording summaries dropdown.
			new RoleInfo("SummaryDropDown", -1, null, 0), // summaries dropdown element itself.
			new RoleInfo("SummaryDropDownItem", -1, null, 0), // individual item in summaries dropdown
			new RoleInfo("SummaryRow", -1, null, 0) // row of summaries in the footer
		};

		#endregion Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="SummaryRow"/> class.
		/// </summary>
		public SummaryRow()
		{
			_drawDropDown = false;
		}

		#endregion Constructor

		#region Events

		/// <summary>
		/// Returns a strongly-typed ClientEvents object
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		public SummaryRowClientEvents SummaryRowClientEvents
		{
			get { return this.ClientEvents as SummaryRowClientEvents; }
		}

		/// <summary>
		/// Creates the <see cref="SummaryRowClientEvents"/> object for this behavior
		/// </summary>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new SummaryRowClientEvents(this.Grid, this, this.IsTrackingViewState);
		}

		/// <summary>
		/// Occurs when the grid calculates custom summaries. 
		/// </summary>
		[LocalizedDescription("LD_E_CalculateCustomSummary")]
		[Browsable(false)]
		public event CalculateCustomSummaryHandler CalculateCustomSummary
		{
			add { this.Grid.CalculateCustomSummary += value; }
			remove { this.Grid.CalculateCustomSummary -= value; }
		}

		/// <summary>
		/// Returns value indicating whether the <see cref="CalculateCustomSummary"/> event is handled.
		/// </summary>
		[Browsable(false)]			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasCalculateCustomSummaryHandled
		{
			get { return (this.Grid.GridEvents[WebDataGrid.EventCalculateCustomSummaryID] != null); }
		}

		/// <summary>
		/// This method will raise the CalculateCustomSummary event of the WebDataGrid and will pass the specified
		/// ColumnSummaryInfo to it.
		/// </summary>
		/// <param name="columnSummaryInfo">The column that will be passed to the CalculateCustomSummary event handler.</param>
		/// <param name="summary">The summary.</param>
		/// <returns>Returns the calculated Value.</returns>
		protected object OnCalculateCustomSummary(ColumnSummaryInfo columnSummaryInfo, Summary summary)
		{
			// Without a CalculateCustomSummary handler there is no way to get a custom value, so
			// this throws naming the column.
			if (this.HasCalculateCustomSummaryHandled)
			{
				CustomSummaryEventArgs args = new CustomSummaryEventArgs(columnSummaryInfo, summary);
				return ((CalculateCustomSummaryHandler)this.Grid.GridEvents[WebDataGrid.EventCalculateCustomSummaryID])
					.Invoke(this.Grid, args);
			}
			else
			{
				throw new UnhandledCustomSummaryException(SR.GetString("WDG_FS_CalculateCustomSummaryNotHandled"), columnSummaryInfo.ColumnKey);
			}
		}


		/// <summary>
		/// Occurs when the grid calculates a summary. 
		/// </summary>
		[LocalizedDescription("LD_E_CalculatemSummary")]
		[Browsable(false)]
		public event CalculateCustomSummaryHandler CalculateSummary
		{
			add { this.Grid.CalculateSummary += value; }
			remove { this.Grid.CalculateSummary -= value; }
		}

		/// <summary>
		/// Returns value indicating whether the <see cref="CalculateSummary"/> event is handled.
		/// </summary>
		[Browsable(false)]			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasCalculateNormalSummaryHandled
		{
			get { return (this.Grid.GridEvents[WebDataGrid.EventCalculateSummaryID] != null); }
		}

		/// <summary>
		/// This method will raise the CalculateSummary event of the WebDataGrid and will pass the specified
		/// ColumnSummaryInfo to it.
		/// </summary>
		/// <param name="columnSummaryInfo">The column that will be passed to the CalculateSummary event handler.</param>
		/// <param name="summary">The summary.</param>
		/// <returns>Returns the calculated Value.</returns>
		protected object OnCalculateNormalSummary(ColumnSummaryInfo columnSummaryInfo, Summary summary)
		{
			// Used under custom binding, where every non-custom summary must come from this
			// handler; its absence throws naming the column.
			if (this.HasCalculateNormalSummaryHandled)
			{
				CustomSummaryEventArgs args = new CustomSummaryEventArgs(columnSummaryInfo, summary);
				return ((CalculateCustomSummaryHandler)this.Grid.GridEvents[WebDataGrid.EventCalculateSummaryID])
					.Invoke(this.Grid, args);
			}
			else
			{
				throw new UnhandledCalculateSummaryException(SR.GetString("WDG_SR_CalculateNormalSummaryNotHandled"), columnSummaryInfo.ColumnKey);
			}
		}

		/// <summary>
		/// Occurs when the grid has calculated the summaries. 
		/// </summary>
		[LocalizedDescription("LD_E_SummaryCalculated")]
		[Browsable(false)]
		public event SummaryCalculatedHandler SummaryCalculated
		{
			add { Grid.GridEvents.AddHandler(WebDataGrid.EventSummaryCalculatedID, value); }
			remove { Grid.GridEvents.RemoveHandler(WebDataGrid.EventSummaryCalculatedID, value); }
		}

		/// <summary>
		/// Returns value indicating whether the <see cref="SummaryCalculated"/> event is handled.
		/// </summary>
		[Browsable(false)]			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSummaryCalculatedHandled
		{
			get { return (Grid.GridEvents[WebDataGrid.EventSummaryCalculatedID] != null); }
		}

		/// <summary>
		/// This method will raise the SummaryCalculated event of the WebDataGrid and will pass the specified
		/// ColumnSummaryInfo to it.
		/// </summary>
		/// <param name="columnSummaryInfo">The column that will be passed to the SummaryCalculated event handler.</param>
		/// <param name="summary">The summary that will be passed to the SummaryCalculated event handler.</param>
		/// <param name="summaryValue">The value of a calculated summary that will be passed to the SummaryCalculated event handler.</param>
		protected void OnSummaryCalculated(ColumnSummaryInfo columnSummaryInfo, Summary summary, object summaryValue)
		{
			if (this.HasSummaryCalculatedHandled)
			{
				SummaryEventArgs args = new SummaryEventArgs(columnSummaryInfo, summary, summaryValue);
				((SummaryCalculatedHandler)this.Grid.GridEvents[WebDataGrid.EventSummaryCalculatedID])
					.Invoke(this.Grid, args);
			}
		}
		#endregion Events

		#region Public Properties

		/// <summary>
		/// Determines whether inheritable behavior can be changed from parent WebDataGrid.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
		[DefaultValue(false)]
		public bool EnableInheritance
		{
			get
			{
				return GetValue<bool>(ENABLE_INHERITANCE, false);
			}
			set
			{
				this.SetValue(ENABLE_INHERITANCE, value);
			}
		}
		const string ENABLE_INHERITANCE = "P3";


		/// <summary>
		/// Gets or sets a value indicating whether a summaries filter is enabled. 
		/// </summary>
		[LocalizedDescription("LD_WHDG_HB_FS_EnableSummariesFilter")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool EnableSummariesFilter
		{
			get 
			{
				return GetValue<bool>(ENABLE_SUMMARIES_FILTER, true); 
			}
			set 
			{
				SetValue(ENABLE_SUMMARIES_FILTER, value);
			}
		}
		const string ENABLE_SUMMARIES_FILTER = "P4";

		/// <summary>
		/// Gets or sets the CSS class applied to summary view.
		/// </summary>
		[LocalizedDescription("LD_WDG_HB_FS_SummariesCssClass")]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string SummariesCssClass
		{
			get 
			{
				return this.GetValue<string>(SUMMARIES_CSS_CLASS, string.Empty);
			}
			set 
			{
				this.SetValue(SUMMARIES_CSS_CLASS, value); 
			}
		}
		const string SUMMARIES_CSS_CLASS = "P8";

		/// <summary>
		/// Determines whether design time serialization of the property should occur.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeColumnSummaries()
		{
			return true;
		}

		/// <summary>
		/// Gets collection of summaries for the columns.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ColumnSummaryItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_P_ColumnSummaries")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ColumnSummaryInfoCollection ColumnSummaries
		{
			get
			{
				// The collection is created lazily and starts tracking view state at once if the
				// behavior already tracks, so changes made after this point are saved.
				if (_columnSummaries == null)
				{
					_columnSummaries = new ColumnSummaryInfoCollection(Grid);
					if (IsTrackingViewState)
					{
						(_columnSummaries as IStateManager).TrackViewState();
					}
				}
				return _columnSummaries;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the summaries button is shown. 
		/// </summary>
		[LocalizedDescription("LD_WDG_FS_ShowSummariesButtons")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowSummariesButtons
		{
			get
			{
				return this.GetValue<bool>(ENABLE_SHOW_SUMMARIES_BUTTON, true);
			}

			set
			{
				SetValue(ENABLE_SHOW_SUMMARIES_BUTTON, value);
			}
		}
		const string ENABLE_SHOW_SUMMARIES_BUTTON = "P5";
	

		/// <summary>
		/// Gets settable properties and client-side events for the image that drops the summary dropdown
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_FS_P_FooterSummariesSummaryButton")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public GridBehaviorsImageButton SummaryButton
		{
			get
			{
				if (_summaryButton == null)
				{
					InitializeSummaryButton();
				}
				return _summaryButton;
			}
		}

		/// <summary>
		/// A new button is created against the current grid's RunBot each load. Images and alt text
		/// already set are copied over, so view state or markup values survive the rebuild.
		/// </summary>
		private void InitializeSummaryButton()
		{
			if (Grid == null)
			{
				// Without a grid the button gets a RunBot built from the null grid, so the
				// SummaryButton property still returns a usable object.
				_summaryButton = new GridBehaviorsImageButton(new RunBot(Grid), String.Empty,
					SR.GetString("LD_WDG_Summaries_SumBtnToolTip"));
			}
			else
			{
				GridBehaviorsImageButton element = new GridBehaviorsImageButton(this.Grid.RunBot, String.Empty,
					SR.GetString("LD_WDG_Summaries_SumBtnToolTip"));
				if (_summaryButton != null)
				{
					element.AltText = _summaryButton.AltText;
					element.ImageUrl = _summaryButton.ImageUrl;
					element.HoverImageUrl = _summaryButton.HoverImageUrl;
					element.PressedImageUrl = _summaryButton.PressedImageUrl;
				}
				_summaryButton = element;
			}
            _summaryButton.SetupDefaultImages(SummaryRow._buttonImageUrl, SummaryRow._buttonImageUrlHovered, SummaryRow._buttonImageUrlPressed);
        }

		/// <summary>
		/// Get or set the z-index to which the dropdown should be raised.
		/// </summary>
		[DefaultValue(100100)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_SummaryDropdownZIndex")]
		public int SummaryDropdownZIndex
		{
			get
			{
				// This property is stored under key 0, apart from the string keys used by the
				// other properties.
				return this.GetValue<int>(0, 100100);
			}
			set
			{
				this.SetValue(0, value);
			}
		}

		/// <summary>
		/// Gets or sets equation type used by animations.
		/// </summary>
		[DefaultValue(AnimationEquationType.EaseInOut)]
		[LocalizedDescription("LD_P_FS_AnimationType")]
		public AnimationEquationType AnimationType
		{
			get 
			{
				return this.GetValue<AnimationEquationType>(ANIMATIONTYPE, AnimationEquationType.EaseInOut);
			}
			set 
			{
				SetValue(ANIMATIONTYPE, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if animations are enabled.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("LD_P_FS_AnimationEnabled")]

		public bool AnimationEnabled
		{
			get 
			{
				return this.GetValue<bool>(ANIMATIONENABLED, false);
			}
			set 
			{
				SetValue(ANIMATIONENABLED, value);
			}
		}


		/// <summary>
		/// Gets or sets animations duration in milliseconds.
		/// </summary>
		[LocalizedDescription("LD_P_FS_AnimationDurationsMs")]
		[DefaultValue(300)]
		public int AnimationDurationMs
		{
			get 
			{
				return this.GetValue<int>(ANIMATIONDURATIONMS, 300);
			}
			set 
			{
				SetValue(ANIMATIONDURATIONMS, value);
			}
		}

		const string ANIMATIONDURATIONMS = "P0";
		const string ANIMATIONENABLED = "P1";
		const string ANIMATIONTYPE = "P2";

		/// <summary>
		/// Determines whether design time serialization of the property should occur.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeColumnSettings()
		{
			return true;
		}

		/// <summary>
		/// Gets and sets collection of <b>SummaryRowSettings</b>.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_P_FooterSummariesSettings")]
		[NotifyParentProperty(true)]
		public SummaryRowSettings ColumnSettings
		{
			get
			{
				return ((IColumnSettings)this).ColumnSettings as SummaryRowSettings;
			}
		}
		#endregion Public Properties


		#region Protected Properties

		/// <summary>
		/// Gets the name of the behavior.
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}



		/// <summary>
		/// Gets/sets a property that controls the run-time behavior of a control
		/// </summary>		
		[LocalizedDescription("LD_WDG_B_P_Enabled")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public override bool Enabled {
			get { return base.Enabled; }
			// Toggling the behavior changes which summaries are computed, so the grid is marked
			// for rebinding.
			set { 
				base.Enabled = value; 
				if (this.Grid != null ) {
					this.Grid.RequireDataBinding(true);
				}
			}
		}

		/// <summary>
		/// Gets and sets the Text that will be displayed in a summary cell if its EnableSummariesFilter property is set to false and no FilterResultsRecord settings have been made.
		/// </summary>
		[LocalizedDescription("LD_WDG_B_P_EmptyFooterText")]
		[DefaultValue("--")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		public string EmptyFooterText
		{
			get
			{
				return this.GetValue<string>(EMPTY_FOOTER_TEXT, _emptyFooterText);
			}
			set
			{
				this.SetValue(EMPTY_FOOTER_TEXT, value);
			}
		}
		const string EMPTY_FOOTER_TEXT = "P6";


		/// <summary>
		/// Gets and sets whether compact rendering is used.
		/// 
		/// Compact rendering makes a single footer row that can be toggled between displaying the count and
		/// all summaries by clicking the sum button.
		/// 
		/// When rendered in the compact mode, the format from the FormatString is used when displaying a summary.
		/// 
		/// CompactRendering is rendered in the 'Auto' mode by default, which means that
		/// it's on if there are 1 or fewer summaries per column and off otherwise. 
		/// This can be overridden by setting to on or off.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WDG_B_P_CompactRendering")]
		[NotifyParentProperty(true)]
		[DefaultValue(Mode.Auto)]
		public Mode CompactRendering
		{
			get
			{
				return this.GetValue<Mode>(ENABLE_COMPACT_RENDERING, Mode.Auto);
			}
			set
			{
				this.SetValue(ENABLE_COMPACT_RENDERING, value);
			}
		}
		const string ENABLE_COMPACT_RENDERING = "P7";

		
		/// <summary>
		/// Gets a value that indicates whether compact rendering is used.
		/// 
		/// Compact rendering makes a single footer row that can be toggled between displaying the count and
		/// all summaries by clicking the sum button.
		/// 
		/// When rendered in the compact mode, the format from the FormatString is used when displaying a summary.
		/// 
		/// CompactRendering is rendered in the 'Auto' mode by default, which means that
		/// it's on if there are 1 or fewer summaries per column and off otherwise. 
		/// This can be overridden by setting to on or off.
		/// </summary>
		internal bool EnableCompactRenderingResolved
		{
			get
			{
				if (this.CompactRendering == Mode.Auto)
				{
					// Auto mode turns compact rendering on when no column has more than one
					// summary.
					return this.ColumnSummaries.GetMaxSummaryCount() <= 1;
				}
				else
				{
					return this.CompactRendering == Mode.On;
				}
			}
		}

		/// <summary>
		/// Gets and sets format string for formatting a value of summaries.
		/// <p>
		/// FormatString must have exactly two {0} placeholders. The first placeholder is used for a caption 
		/// of the summary. The second placeholder is used for the value of the summary.
		/// </p>
		/// </summary>
		[DefaultValue("{0} = {1}")]
		[LocalizedDescription("LD_WDG_B_P_FormatString")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		public string FormatString
		{
			get
			{
				return this.GetValue<string>(FORMAT_STRING, "{0} = {1}");
			}
			set
			{
				this.SetValue(FORMAT_STRING, value);
			}
		}
		const string FORMAT_STRING = "P9";



		#endregion Protected Properties
		#region Protected methods



		/// <summary>   
		/// Overrides OnLoad and connects the behavior to the grid.      
		/// </summary>     
		protected override void OnLoad()
		{
			this.ColumnSummaries.Grid = this.Grid;

			if (this.Grid != null)
				Grid.EnableDataSummarization = true;

			// set or restore summary button images.
			InitializeSummaryButton();
			
			this.EnsureHandledEvents();
		}

		private void EnsureHandledEvents()
		{
			// Handlers attach only once the grid is initialized, or in design mode, and the
			// behavior is enabled. Each field guards against attaching twice when OnLoad runs
			// again.
			if (this.Grid != null && 
				(this.Grid.IsInitialized || this.Grid.RunBot.DesignMode) && this.Enabled)
			{
				if (this._dataBound == null)
				{
					this._dataBound = new GridBehaviorEvents.DataBoundHandler(this.BehaviorEvents_DataBound);
					this.Grid.BehaviorEvents.DataBound += this._dataBound;
				}

				if (this._afterGridRender == null)
				{
					this._afterGridRender = new GridBehaviorEvents.AfterGridRenderHandler(this.BehaviorEvents_AfterGridRender);
					this.Grid.BehaviorEvents.AfterGridRender += this._afterGridRender;
				}

				if (this._preRender == null)
				{
					this._preRender = new GridBehaviorEvents.PreRenderHandler(this.BehaviorEvents_PreRender);
					this.Grid.BehaviorEvents.PreRender += this._preRender;
				}

				if (this._afterFooterXslRender == null)
				{
					this._afterFooterXslRender = new GridBehaviorEvents.AfterFooterXslRenderHandler(this.BehaviorEvents_AfterFooterXslRender);
					this.Grid.BehaviorEvents.AfterFooterXslRender += this._afterFooterXslRender;
				}

				if (this._dataBinding == null)
				{
					this._dataBinding = new GridBehaviorEvents.DataBindingHandler(this.BehaviorEvents_DataBinding);
					this.Grid.BehaviorEvents.DataBinding += this._dataBinding;
				}
				
				if (this._captionPostTextRenderedHandler == null)
				{
					this._captionPostTextRenderedHandler = new GridBehaviorEvents.CaptionPostTextRenderedHandler(this.BehaviorEvents_CaptionPostTextRendered);
					this.Grid.BehaviorEvents.CaptionPostTextRendered += this._captionPostTextRenderedHandler;
				}

				if (this._dataSourceAssigningHandler == null)
				{
					this._dataSourceAssigningHandler = new GridBehaviorEvents.DataSourceAssigningHandler(this.BehaviorEvents_DataSourceAssigning);
					this.Grid.BehaviorEvents.DataSourceAssigning += this._dataSourceAssigningHandler;
				}

				if (this._renderingContent == null)
				{
					this._renderingContent = new GridBehaviorEvents.RenderingContentHandler(this.BehaviorEvents_RenderingContent);
					this.Grid.BehaviorEvents.RenderingContent += this._renderingContent;
				}
			}
		}

		/// <summary>
		/// Overrides OnUnload and handles unsubscribing from events
		/// </summary>
		protected override void OnUnload()
		{
			this.DisconnectEvents();
		}

		/// <summary>
		/// Each handler is detached only if it was attached, and its field is cleared so a later
		/// EnsureHandledEvents attaches it again.
		/// </summary>
		private void DisconnectEvents()
		{
			if (this._dataBound != null)
			{
				this.Grid.BehaviorEvents.DataBound -= this._dataBound;
				this._dataBound = null;
			}

			if (this._afterGridRender != null)
			{
				this.Grid.BehaviorEvents.AfterGridRender -= this._afterGridRender;
				this._afterGridRender = null;
			}

			if (this._preRender != null)
			{
				this.Grid.BehaviorEvents.PreRender -= this._preRender;
				this._preRender = null;
			}

			if (this._afterFooterXslRender != null)
			{
				this.Grid.BehaviorEvents.AfterFooterXslRender -= this._afterFooterXslRender;
				this._afterFooterXslRender = null;
			}

			if (this._dataBinding != null)
			{
				this.Grid.BehaviorEvents.DataBinding -= this._dataBinding;
				this._dataBinding = null;
			}

			if (this._captionPostTextRenderedHandler != null)
			{
				this.Grid.BehaviorEvents.CaptionPostTextRendered -= this._captionPostTextRenderedHandler;
				this._captionPostTextRenderedHandler = null;
			}

			if (this._dataSourceAssigningHandler != null)
			{
				this.Grid.BehaviorEvents.DataSourceAssigning -= this._dataSourceAssigningHandler;
				this._dataSourceAssigningHandler = null;
			}
			if (this._renderingContent != null)
			{
				this.Grid.BehaviorEvents.RenderingContent -= this._renderingContent;
				this._renderingContent = null;
			}
		}

		/// <summary>
		/// Handles the callback created event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="callbackObject"></param>
		protected override void OnCallbackCreated(CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);
			// Summary changes can alter footer rows and caption buttons, so a callback renders the
			// whole grid instead of a partial update.
			this.Grid.RequestFullAsyncRender();
		}

		/// <summary>
		/// Handles the RenderingContent event
		/// </summary>
		/// <param name="sender"></param>
		private void BehaviorEvents_RenderingContent(object sender)
		{
			if (this.Grid.Fields != null && !this.Grid.IsError)
			{
				FieldCollection columns = this.Grid.Fields;
				foreach (GridField column in columns)
				{
					AddHeaderImgToCaption(column); 
				}
			}
		}

		/// <summary>
		/// Handles the DataSourceAssigning event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BehaviorEvents_DataSourceAssigning(object sender, DataSourceEventArgs e)
		{
			// Summaries must be computed during binding. Unbound columns with summaries enabled
			// also need a sortable collection, since their values come from outside the data
			// source.
			e.RequireSummary = true;

			foreach (GridField col in this.Grid.Columns)
			{
				if (col is UnboundField)
				{
					string columnkey = col.Key;
					SummaryRowSetting summaryRowSetting = this.ColumnSettings[columnkey];
					if (summaryRowSetting == null || summaryRowSetting.Enabled)
					{
						e.RequireSortableCollection = true;
					}
				}
			}
		}

		/// <summary>
		/// Handles the BehaviorEvents_CaptionPostTextRendered event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BehaviorEvents_CaptionPostTextRendered(object sender, RenderingXslEventArgs e)
		{
			// Summaries Button Start
			e.Writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			e.Writer.WriteAttributeString("test", "@sumButton = 'True'");
			// The button span is wrapped in an XSL if, so it renders only for captions that
			// AddHeaderImgToCaption marked with sumButton "True".
			e.Writer.WriteRaw(string.Format("<span class=\"{0}\" >", this.ResolveCssClass(null, (int)CaptionCSSClasses.SummaryButton)));
			e.Writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
			e.Writer.WriteAttributeString("name", "id");
			e.Writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			e.Writer.WriteAttributeString("select", "@sumId");
			e.Writer.WriteEndElement();
			e.Writer.WriteEndElement();
			e.Writer.WriteRaw(SetupButton());
			e.Writer.WriteRaw("</span>");
			e.Writer.WriteEndElement();
			// Summaries Button End
		}

		private void BehaviorEvents_DataBinding(object sender, EventArgs e)
		{
			this.Grid.GetDataView().DataAdapter.EnableSummariesFilter = this.EnableSummariesFilter;
		}

		private void BehaviorEvents_AfterFooterXslRender(object sender, RenderingXslEventArgs e)
		{
			if (this.Grid.IsDesignMode)
				return;

			System.Xml.XmlTextWriter writer = e.Writer;
			int fieldCount = this.Grid.Fields.Count;

			int maxSummaryRows = this.ColumnSummaries.GetMaxSummaryRows();
			int rowsVisible = this.ColumnSummaries.GetMaxSummaryNumberVisible();

			//Check if we need to draw the row selector cell
			bool hasRowSelector = this.Grid.Behaviors.RowSelectors != null ? this.Grid.Behaviors.RowSelectors.Enabled : false;

			//Check for row selector classes
			string rowSelCss = hasRowSelector ? this.Grid.Behaviors.RowSelectors.FooterCssClass : "";

			string childSepCss = null;
			string childSepCssGroup = null;



			bool hasChilds = false;
			int nGroupedColumns = 0;

			if (this.Grid is ContainerGrid)
			{
				ContainerGrid cg = (ContainerGrid)this.Grid;
				childSepCss = cg.MainGrid.RunBot.StyleBot.GetStyleClassString((int)CaptionCSSClasses.ChildTable, "");

				hasChilds = (cg.Fields!=null && cg.Fields.XmlAttributes.ContainsKey("hasChildBands")) 
					? Boolean.Parse(cg.Fields.XmlAttributes["hasChildBands"].ToString()) : false;


				if (cg.Band != null && cg.Band.GroupingSettings.EnableColumnGroupingResolved)
				{
					nGroupedColumns = cg.Band.GroupingSettings.GroupedColumns.Count;
					childSepCssGroup = cg.MainGrid.RunBot.StyleBot.GetStyleClassString((int)CaptionCSSClasses.ColumnCollapse, "");
				}
			}

			bool enableCompactRendering = this.EnableCompactRenderingResolved;

			string extraCss = this.ResolveCssClass(this.SummariesCssClass,
							(int)FooterCSSClasses.Representation);

			for ( int i = 0; i < maxSummaryRows; i++ )
			{
				// draw row
				string extraAtt = "";
				// In compact mode rows past the visible summary count start hidden, so the sum
				// button can toggle between them on the client. In full mode only rows marked
				// invisible by the summaries collection are hidden.
				if ( i >= rowsVisible && enableCompactRendering != false)
				{
					extraAtt = "style='display:none;'";
				}
				else if (!enableCompactRendering && !this.ColumnSummaries.IsVisibleRow(i))
				{
					extraAtt = "style='display:none;'";
				}

				// The marker "footSumRow" plus the row index lets client script find each summary
				// row by its position.
				writer.WriteRaw(string.Format("<tr {0} class=\"{1}\" {2}>",
					this.Grid.RunBot.GetXAttributeString("mkr","footSumRow" + i.ToString()),
					this.ResolveCssClass(null, (int)FooterCSSClasses.SummariesRow),
					// multi- or compact view.
					extraAtt));

				//Add group by separation section
				if (nGroupedColumns > 0)
				{
					writer.WriteRaw(string.Format("<th class=\"{0}\">", childSepCssGroup));

					if (this.Grid.RunBot.UserAgent.IsIE)
					{
						// Under Internet Explorer an empty XSL comment is emitted so the otherwise
						// empty header cell is not collapsed.
						writer.WriteStartElement("xsl:comment");
						writer.WriteEndElement();
					}

					writer.WriteRaw("</th>");
				}


				//Add Child Table Expansion Section
				if (hasChilds)
				{
					writer.WriteRaw(string.Format("<th class=\"{0}\">", childSepCss));

					if (this.Grid.RunBot.UserAgent.IsIE)
					{
						writer.WriteStartElement("xsl:comment");
						writer.WriteEndElement();
					}

					writer.WriteRaw("</th>");
				}

				//Add Row Selector Section
				if (hasRowSelector)
				{
					writer.WriteRaw(string.Format("<th class=\"{0}\">", rowSelCss));

					if (this.Grid.RunBot.UserAgent.IsIE)
					{
						writer.WriteStartElement("xsl:comment");
						writer.WriteEndElement();
					}

					writer.WriteRaw("</th>");
				}

				// draw columns
				Infragistics.Web.UI.GridControls.VisibleItemsEnumerator enumerator = ((Infragistics.Web.UI.GridControls.IVisibleItemsEnumerable)this.Grid.Fields).GetEnumerator();
				bool showFixedCols = this.Grid.Behaviors.ColumnFixing != null && this.Grid.Behaviors.ColumnFixing.Enabled;
				int leftFixed = showFixedCols ? this.Grid.Behaviors.ColumnFixing.FixedColumns.LeftFixedCount : this.Grid.Fields.Count;
				int rightFixed = showFixedCols ? this.Grid.Behaviors.ColumnFixing.FixedColumns.RightFixedCount : 0;
				int amountToRepeat = showFixedCols ? (this.Grid.Fields.Count - this.Grid.Behaviors.ColumnFixing.FixedColumns.Count) : 0;


				string stopperStyle = "";
				string thStopperCssClass = "";
				string divMarker = "";
				string scrollDivClass = "";

				if (showFixedCols)
				{
					ColumnFixing columnFixing = this.Grid.Behaviors.ColumnFixing;
					leftFixed = columnFixing.FixedColumns.LeftFixedCount;
					rightFixed = columnFixing.FixedColumns.RightFixedCount;
					amountToRepeat = this.Grid.Fields.Count - columnFixing.FixedColumns.Count;


					stopperStyle = columnFixing.StopperStyle;
					thStopperCssClass = columnFixing.ThStopperCssClass;
					divMarker = columnFixing.ScrollDivMarker;
					scrollDivClass = columnFixing.ScrollDivCssClass;
				}


				int theindex = 0;
				while (enumerator.MoveNext())
				{


					// When column fixing is on, the unfixed columns between the left and right
					// fixed groups are wrapped in a single th whose colspan equals their count,
					// holding an inner scrollable table. This mirrors the layout of the body so
					// the footer scrolls with it.
					if (theindex == leftFixed && amountToRepeat > 0)
					{
						writer.WriteRaw(string.Format("<th colspan=\"{0}\" {1} >",
								amountToRepeat,
								this.Grid.RunBot.DesignMode || System.Web.HttpContext.Current.Session == null
												  ? "style=\"" + stopperStyle + "\"" : "class=\"" + thStopperCssClass + "\""
							));

						string overflowHidden =
							(Grid.RunBot.UserAgent.IsIE
								? (Grid.RunBot.UserAgent.IsIE6 ? "width: 100%; " : "")
								: "position: relative; ") +
							"overflow: hidden;";
						writer.WriteRaw(
							string.Format("<div {0} style=\"{1}\">",
								this.Grid.RunBot.GetXAttributeString("mkr",divMarker,"unq","hr"),
								overflowHidden)
						);

						string hiddenFixedDivStyle = 
							(Grid.RunBot.UserAgent.IsIE ? "" : "position: relative; ") +
							"table-layout: fixed; width: 100%; height: 100%;";
						writer.WriteRaw(string.Format("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"{0}\" {1}>", hiddenFixedDivStyle, this.Grid.RunBot.UserAgent.IsIE7Compat ? " frame=\"box\" rules=\"all\"" : string.Empty));

						if (!Grid.RunBot.UserAgent.IsIE)
						{
							writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
							writer.WriteAttributeString("name", "class");
							writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
							writer.WriteAttributeString("select", "'" + scrollDivClass + "'");
							writer.WriteEndElement();
							writer.WriteEndElement();
						}

						writer.WriteRaw("<tr>");
					}

					ControlDataField controlDataField = ((ControlDataField)enumerator.Current);
					string hiddenCssClass = controlDataField.HiddenCssClass;
					// The cell for row i is the column's i-th summary in display order; a column
					// with fewer summaries gets EmptyFooterText.
					Summary summary = this.ColumnSummaries.GetSummaryByOrder(controlDataField.Key, i);


					string originalClass = String.Format("{0}{1}{2}",
							 hiddenCssClass,
							 (hiddenCssClass.Length > 0 ? " " : ""),
							  extraCss);

					if (summary != null)
					{
						SummaryRowSetting summaryRowsettings = this.ColumnSettings[controlDataField.Key];
						SummarySetting summarySetting = summaryRowsettings != null ? (summary.SummaryType == SummaryType.Custom)
								? summaryRowsettings.SummarySettings.CustomSummaryByName(summary.CustomSummaryName)
								: summaryRowsettings.SummarySettings[summary.SummaryType] : null;
						if (summarySetting != null && !string.IsNullOrEmpty(summarySetting.CssClass))
						{
							originalClass += " " + summarySetting.CssClass;
						}

						if (!string.IsNullOrEmpty(summary.CssClass))
						{
							originalClass += " " + summary.CssClass;
						}

						// now write the tag.
						string name = string.Format("fs_{0}{1}", summary.SummaryType.ToString(), this.ColumnSummaries[controlDataField.Key].Summaries.IndexOf(summary));
						writer.WriteRaw(string.Format("<th class=\"{0}\" {1}>", originalClass,
							this.Grid.RunBot.GetXAttributeString("mkr",
								this.ColumnSummaries[controlDataField.Key].Summaries.IndexOf(summary).ToString())));
						writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
						// XPath positions start at 1, so the zero-based visible index is shifted
						// by one.
						writer.WriteAttributeString("select", "../Fields/Field[" + (controlDataField.VisibleIndexResolved + 1) + "]/@" + name);
						writer.WriteEndElement();
					}
					else
					{
						writer.WriteRaw(string.Format("<th class=\"{0}\">", originalClass));
						writer.WriteRaw(this.EmptyFooterText);
					}
					writer.WriteRaw("</th>");


					theindex++;

					// The wrapper opened for the scrolling columns is closed once the last unfixed
					// column is written; for example, with 2 left fixed and 5 unfixed columns it
					// closes after the 7th cell.
					if (amountToRepeat > 0 && theindex == leftFixed + amountToRepeat)
					{
						writer.WriteRaw("</tr>");
						writer.WriteRaw("</table>");
						writer.WriteRaw("</div>");
						writer.WriteRaw("</th>");
					}
				}


				// END row
				writer.WriteRaw(string.Format("</tr>"));
			}
		}

		/// <summary>
		/// Handles the DataBound event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BehaviorEvents_DataBound(object sender, EventArgs e)
		{
			// A grid with no fields yet is forced to bind first, because the fields are needed
			// below to resolve each summary column's type and data field name.
			if (this.Grid != null && this.Grid.Fields.Count == 0)
			{
				this.Grid.EnsureDataBoundInternal();
			}

			if (this.Grid.IsDesignMode)
				return;

			JsTypeResolver typeResolver = new JsTypeResolver();

			foreach (ColumnSummaryInfo columnSumInfo in this.ColumnSummaries)
			{
				SummaryRowSetting summaryRowSetting = this.ColumnSettings[columnSumInfo.ColumnKey];
				if (summaryRowSetting == null || summaryRowSetting.Enabled)
				{
					GridField gf = (GridField)this.Grid.Fields.FromKey(columnSumInfo.ColumnKey);
					string fieldKey = columnSumInfo.ColumnKey;
					if (gf != null)
					{
						// Bound fields aggregate by their data field name, not the column key; the
						// key is used only when no field matches.
						fieldKey = this.GetFieldName(gf);
					}
					this.Grid.GetDataView().DataAdapter.AddSummaryField(fieldKey);

					// The column type id decides in CheckSumType which summary types are allowed;
					// a column whose key no longer matches a field has gf null and is not checked.
					string columnType = gf != null ? typeResolver.ResolveTypeId(gf.Type) : null;

					foreach (Summary summary in columnSumInfo.Summaries)
					{
						SummaryType sumType = summary.SummaryType;
						if (sumType != SummaryType.Custom)
						{
							if (gf != null)
								CheckSumType(sumType, fieldKey, gf.Type, columnType);
						}
						else
						{
							// Custom summaries always require a CalculateCustomSummary handler;
							// OnCalculateCustomSummary throws if none is attached.
							summary.Value = this.OnCalculateCustomSummary(columnSumInfo, summary);
						}
						if (!sumType.Equals(SummaryType.Custom))
						{
							// With custom binding every non-custom summary must also come from the
							// CalculateSummary handler, since the data adapter holds no records to
							// aggregate.
							if (this.Grid.CustomBinding)
							{
								summary.Value = this.OnCalculateNormalSummary(columnSumInfo, summary);
							}
						}
					}
				}
			}
			// Summaries
			// if we have summary info but don't have a footer, make one...
			int maxSummaries = _columnSummaries != null ? this.ColumnSummaries.GetMaxSummaryCount() : 0;
			// When summaries exist but the grid footer is off, the footer is turned on and its
			// earlier state is kept so it can be turned off again once all summaries are removed.
			if (maxSummaries > 0 && this.Grid.ShowFooterInternal == false)
			{
				this._prevShowFooterInternal = this.Grid.ShowFooterInternal;

				this.Grid.ShowFooterInternal = true;
			}
			else if (this._prevShowFooterInternal != null)
			{
				// if we're removing the sums, make sure we remove the created one...
				if (this._prevShowFooterInternal == false && maxSummaries == 0)
				{
					this.Grid.ShowFooterInternal = false;
				}
			}
			// Summaries
		}

		/// <summary>
		/// Handles the AfterGridRender event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BehaviorEvents_AfterGridRender(object sender, RenderEventArgs e)
		{
			if (!this.Grid.RunBot.DesignMode)
			{
				if (this._drawDropDown == true)
				{
					this.RenderSummaryDropDown(e.Writer);
				}
			}
		}

		/// <summary>
		/// Handles the PreRender event
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="sender"></param>
		private void BehaviorEvents_PreRender(object sender)
		{
			if (this.Grid.Fields != null && !this.Grid.IsError)
			{
				FieldCollection fieldColleciton = this.Grid.Fields;
				foreach (GridField field in fieldColleciton)
				{
					if (!this.Grid.IsDesignMode)
					{
						SummaryRowSetting columnSetting = ColumnSettings[field.Key];
						if (columnSetting == null || columnSetting.Enabled)
						{
							ColumnSummaryInfo columnSumInfo = this.ColumnSummaries[field.Key];
							if (columnSumInfo != null)
							{
								foreach (Summary summary in columnSumInfo.Summaries)
								{
									// The value is stored on the field's XML attributes under the
									// same "fs_" name the footer XSL selects. The list index keeps
									// two summaries of the same type on one column distinct.
									string name = string.Format("fs_{0}{1}", summary.SummaryType.ToString(),
										columnSumInfo.Summaries.IndexOf(summary));
									field.XmlAttributes[name] =
										this.GetSummaryValue(field, summary, columnSumInfo,
										this.ColumnSettings[field.Key], true);
								}
							}
						}
						// The dropdown markup is rendered once after the grid if any column shows
						// a summary button, either by the behavior default or by its column
						// setting.
						if (!_drawDropDown)
						{
							if ((this.ShowSummariesButtons && columnSetting == null)
								|| (columnSetting != null && columnSetting.ShowSummaryButton))
							{
								_drawDropDown = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Used to register resource client scripts for this behavior.
		/// </summary>
		/// <param name="scriptReferences">The bag to append resource client script references to.</param>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

			scriptReferences.Add(ControlRunBot.ResolveScriptReference(this,
				"Infragistics.Web.UI.GridControls.WebDataGrid.js",
				"Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
				"igWebDataGridSummaryRow.js"));

			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts",
				"Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js"));
			
			scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts",
				"Infragistics.Web.UI.SharedScripts_obf", "igDropDown.js"));

		}

		/// <summary>
		/// Returns how many roles this class has.
		/// </summary>
		/// <returns>Returns count of roles this class has.</returns>
		protected override int GetRoleCount()
		{
			return 5;
		}

		/// <summary>
		/// Returns roleinfo for given index.
		/// </summary>
		/// <param name="index">index of the requested <see cref="RoleInfo"/>.</param>
		/// <returns>roleinfo for given index.</returns>
		protected override RoleInfo GetRoleInfo(int index)
		{
			// An index outside the five roles yields null instead of throwing.
			if (index < 0 || index >= GetRoleCount())
				return null;
			return _roleInfos[index];
		}

		/// <summary>
		/// Read only. Overriden from <see cref="GridBehavior.RequiresDataBinding"/> to always rebind the grid
		/// when the behavior is turned on to gather the summaries
		/// </summary>
		protected override bool RequiresDataBinding
		{
			get
			{
				// Summaries are computed only during data binding, so the behavior always asks for
				// a rebind.
				return true; // need to compute summaries!
			}
		}

		#endregion Protected methods

        #region Private Methods

		private string SetupButton()
		{
			StringWriter writerButton = new StringWriter();
			HtmlTextWriter renderTextWriterButton = new HtmlTextWriter(writerButton);

			this.SummaryButton.Render(renderTextWriterButton);

			return writerButton.ToString();
		}

		/// <summary>
		/// Average and Sum require a numeric column, and Min and Max a numeric or date column;
		/// Count and Custom pass for any type. A mismatch throws before any value is computed.
		/// </summary>
		private void CheckSumType(SummaryType sumType, string fieldName, System.Type fieldType, string columnType)
		{
			bool throwException = false;
			switch (sumType)
			{
				case SummaryType.Average:
					if (columnType != "number")
					{
						throwException = true;
					}
					break;
				case SummaryType.Max:
					if (columnType != "number" && columnType != "date")
					{
						throwException = true;
					}
					break;
				case SummaryType.Min:
					if (columnType != "number" && columnType != "date")
					{
						throwException = true;
					}
					break;
				case SummaryType.Sum:
					if (columnType != "number")
					{
						throwException = true;
					}
					break;
			}
			if (throwException)
			{
				throw new InvalidOperationException(string.Format(SR.GetString("WDG_FS_WrongTypeForColumn"), sumType, fieldName, fieldType));
			}
		}

		private string GetFieldName(GridField field)
		{
			string fieldName = field.Key;
			if (field is BoundDataField)
			{
				fieldName = ((BoundDataField)field).DataFieldName;
			}
			else if (field is AutoGeneratedDataField)
			{
				fieldName = ((AutoGeneratedDataField)field).DataFieldName; 
			}
			return fieldName;
		}

		internal string GetSummaryValue(GridField field, Summary summary, 
			ColumnSummaryInfo colSumInfo, SummaryRowSetting sumRowSetting,
			bool raiseEvnt)
		{
			SummaryType sumType = summary.SummaryType;
			string fieldName = GetFieldName(field);

			object retObj = null;
			Type fType = field.Type;
			SummarySetting summarySetting =
				(sumRowSetting != null) ?
				sumRowSetting.SummarySettings[sumType] :
				null;

			// SummaryCalculated is raised only with regular binding, because with custom binding
			// the value already came from the CalculateSummary handler during DataBound.
			bool raiseSummaryCalc = raiseEvnt && this.Grid.CustomBinding == false;

			bool formatThatValue = true;
			// Custom binding yields -1 so the empty-data check below can never match; with regular
			// binding this is the record count for the field and drives that check.
			int count = this.Grid.CustomBinding ? -1
				: this.Grid.GetDataView().DataAdapter.Records.GetCount(fieldName);
			//count==0 doesn't make sense for custom binding.
			if (this.Grid.CustomBinding)
			{
				retObj = summary.Value;
				summarySetting =
					(sumRowSetting != null) ?
					sumRowSetting.SummarySettings.CustomSummaryByName(summary.CustomSummaryName) :
					null;
			}
			else
			{
				switch (sumType)
				{
					case SummaryType.Average:
						// Average is passed through field formatting only for double, float and
						// decimal columns, so an integer column's average of 2.5 is not reduced to
						// an integer format.
						formatThatValue = AllowAverageSumFormatting(fType);
						retObj = this.Grid.GetDataView().DataAdapter.Records.GetAverage(fieldName);
						break;
					case SummaryType.Count:
						// Count is shown raw and never formatted with the column's format, since
						// that format is meant for the column's own values.
						formatThatValue = false;
						retObj = this.Grid.GetDataView().DataAdapter.Records.GetCount(fieldName);
						break;
					case SummaryType.Custom:
						raiseSummaryCalc = false;
						retObj = summary.Value;
						summarySetting =
							(sumRowSetting != null) ?
							sumRowSetting.SummarySettings.CustomSummaryByName(summary.CustomSummaryName) :
							null;
						break;
					case SummaryType.Max:
						//grab max getter and check for type, if no type do the regular max
						if ( fType == typeof(System.DateTime) ||
							 fType == typeof(System.DateTime?) )
							retObj = this.Grid.GetDataView().DataAdapter.Records.GetMax<System.DateTime>(
								fieldName);
						else
							retObj = ConvertToTrueNumericType(fType, this.Grid.GetDataView().DataAdapter.Records.GetMax<double>(fieldName));
						break;
					case SummaryType.Min:
						//grab min getter and check for type, if no type do the regular min
						if ( fType == typeof(System.DateTime) ||
							 fType == typeof(System.DateTime?) )
							retObj = this.Grid.GetDataView().DataAdapter.Records.GetMin<System.DateTime>(
								fieldName);
						else
							retObj = ConvertToTrueNumericType(fType, this.Grid.GetDataView().DataAdapter.Records.GetMin<double>(fieldName));
						break;
					case SummaryType.Sum:
						retObj = ConvertToTrueNumericType(fType, this.Grid.GetDataView().DataAdapter.Records.GetSum<double>(fieldName));
						break;
				}
			}

			if (raiseSummaryCalc == true)
			{
				summary.Value = retObj;
				this.OnSummaryCalculated(colSumInfo, summary, retObj);
			}

			// don't want it to throw under any circumstances. 
			object value = retObj != null && !(count == 0 && sumType != SummaryType.Count && sumType != SummaryType.Custom)
							? (formatThatValue ? field.FormatValue(retObj) : retObj)
							: (object)"";

			// we can format DateTime properly when we have a separate column for that datatype
			if (value == null)
			{
				if ( fType == typeof(System.DateTime) ||
					 fType == typeof(System.DateTime?) )
					value = ((DateTime)retObj).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
				else
					value = retObj;
			}

			// The format string is chosen from the most specific level: the per-summary setting,
			// then the column setting, then this behavior's FormatString.
			summary.FormatString =
				(summarySetting != null) ? summarySetting.FormatString :
				(sumRowSetting != null) ? sumRowSetting.FormatString : this.FormatString;
			string formattedValue;
			try
			{
				// The first format argument is the summary caption and the second the value; with
				// the default "{0} = {1}" a Sum of 12 on a column formatted as "N2" reads "Sum =
				// 12.00".
				formattedValue = string.Format(summary.FormatString,
					GetCultureInvariantSummaryString(sumType, summary.CustomSummaryName), value);
			}
			catch (FormatException)
			{
				// A malformed format string is rethrown as a FormatException naming both the value
				// and the format string, so the failing setting can be identified.
				FormatException error = new FormatException(string.Format(SR.GetString("WDG_FS_FormattingValue"),
					value, summary.FormatString));
				throw error;
			}

			return formattedValue;
		}

		private bool AllowAverageSumFormatting(Type type)
		{
			return type == typeof(double)
				|| type == typeof(float)
				|| type == typeof(decimal);
		}

		/// <summary>
		/// The data adapter computes Sum, Min and Max as double. They are cast back to the column
		/// type so the column's FormatValue treats them like cell values; for an Int32 column a sum
		/// of 7.9 becomes 7, because the cast truncates toward zero.
		/// </summary>
		private object ConvertToTrueNumericType(Type dataType, double value)
		{
            // Summaries are calculated as double; return them in the type of the column
            // so that the column's formatting applies to them as well.
            switch ( dataType.FullName )
            {
                case "System.SByte":    return (SByte)value;
                case "System.Int16":    return (Int16)value;
                case "System.Int32":    return (Int32)value;
                case "System.Int64":    return (Int64)value;
                case "System.Byte":     return (Byte)value;
                case "System.UInt16":   return (UInt16)value;
                case "System.UInt32":   return (UInt32)value;
                case "System.UInt64":   return (UInt64)value;
                case "System.Single":   return (Single)value;
                // Decimal goes through double, so a value beyond double precision has already lost
                // digits before this cast.
                case "System.Decimal":  return (decimal)(double)value;
                default: return value;
            }
        }

		private void AddHeaderImgToCaption(GridField column)
		{
			SummaryRowSetting columnSetting = (ColumnSettings[column.Key]);
			// A column without its own setting follows ShowSummariesButtons; a column setting must
			// be enabled and show its button.
			if ((ShowSummariesButtons && columnSetting == null)
				|| (columnSetting != null && columnSetting.Enabled && columnSetting.ShowSummaryButton))
			{
				column.HeaderCaption.XmlAttributes["sumButton"] = "True";
				column.HeaderCaption.XmlAttributes["sumId"] = ControlRunBot.GetXAttributeValue("mkr", "sumBtn");
			}
		}

		private void RenderSummaryDropDown(HtmlTextWriter writer)
		{
			string divClass = this.ResolveCssClass("", (int)SummaryDropdownCSSClasses.DropDown);
			string liClass = this.ResolveCssClass("", (int)SummaryDropdownCSSClasses.DropDownItem);

			ImageCheckBox check = new ImageCheckBox(this, this.Grid.RunBot, "check", "");


			writer.Write("<div id=\"" + this.Grid.ClientID + "_SummaryDropDown\" class=\"" + divClass + "\" style=\"display:none; visibility: hidden; overflow:auto; text-align:left;\" >");
			writer.Write("<ul id=\"" + this.Grid.ClientID + "_SummaryDropDown_UL\" style=\"margin: 0pt; padding: 0pt; margin-left:0px; list-style-type: none; list-style-image: none; list-style-position: outside; overflow:hidden; \">");

			// One dropdown item per non-custom summary type. The item's "val" marker holds the
			// enum's integer value, which the client sends back as the "val" in add and remove
			// actions.
			foreach (SummaryType sumType in Enum.GetValues(typeof(SummaryType)))
			{
				if (sumType != SummaryType.Custom)
				{
					string name = GetCultureInvariantSummaryString(sumType, string.Empty);
					string liMarker = this.Grid.RunBot.GetXAttributeString(
						"mkr", 
						Enum.GetName(typeof(SummaryType), sumType) + "_item",
						"val",
						((int)sumType).ToString(),
						"txt", 
						name);

					writer.Write(string.Format("<li {0} class=\"{1}\">",
						liMarker,
						liClass));

					check.AltText = name + " " + SR.GetString("LS_Summary_Unchecked_Alt");
					check.ToolTip = check.AltText;

					check.Render(writer);

					writer.Write(name);
					writer.Write("</li>");
				}
			}

			writer.Write("</ul>");

			// A checked box is rendered once after the list, apart from the items.
			check.State = CheckBoxState.Checked;
			check.AltText = "";
			check.ToolTip = "";
			check.Render(writer);

			string okText = SR.GetString("LS_Summary_OkText");
			string cancelText = SR.GetString("LS_Summary_CancelText");

			writer.Write("<input type=\"button\" id=\"" + this.Grid.ClientID + "_SummaryDropDown_okBtn\" value=\"" + okText + "\" />");
			writer.Write("<input type=\"button\" id=\"" + this.Grid.ClientID + "_SummaryDropDown_cancelBtn\" value=\"" + cancelText + "\" />");

			writer.Write("</div>");
		}

		internal string GetCultureInvariantSummaryString(SummaryType summary, string customName)
		{
			string returnedSummary = customName;
			if (string.IsNullOrEmpty(returnedSummary))
			{
				returnedSummary = SR.GetString("LS_SummaryType_" + Enum.GetName(typeof(SummaryType), summary));
			}
			return returnedSummary;		
		}
		#endregion Private Methods

		#region Overrides of ObjectBase

		#region Serialization/Deserialization

		#region Save to View State/Load from View State methods

		/// <summary>
		/// Gets the number of properties of this behavior.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Adds the column summaries and the summary button to the client objects of the behavior.
		/// </summary>
		/// <param name="propertyObjectList"></param>
		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			base.SaveClientObjects(propertyObjectList);
			foreach (ColumnSummaryInfo columnSummaryInfo in this.ColumnSummaries)
			{
				propertyObjectList.Add(columnSummaryInfo);
			}
			propertyObjectList.Add(this.SummaryButton);
		}

		/// <summary>
		/// Loads the transaction lists of the column summaries.
		/// </summary>
		protected override void LoadClientObjectsTransactionList()
		{
			base.LoadClientObjectsTransactionList();
			foreach (ColumnSummaryInfo columnSummaryInfo in this.ColumnSummaries)
			{
				((IClientState)columnSummaryInfo).LoadTransationList(false);
			}
		}

		/// <summary>
		/// Loads the client state of the column summaries.
		/// </summary>
		/// <param name="objects"></param>
		/// <returns>The index of the next client object.</returns>
		protected override int LoadClientObjects(object[] objects)
		{
			int startIndex = base.LoadClientObjects(objects);
			for (int i = 0; i < this.ColumnSummaries.Count; i++)
			{
				((IClientState)this.ColumnSummaries[i]).LoadClientState(objects[startIndex + i] as object[]);
			}
			return startIndex + this.ColumnSummaries.Count + 1;
		}

		/// <summary>
		/// Saves the view state of the behavior, its summary button, column settings and column summaries.
		/// </summary>
		/// <returns></returns>
		protected override object SaveViewState()
		{
			// The slots are fixed: base, button, column settings, column summaries. LoadViewState
			// reads them by these indexes, so the order must stay the same.
			ArrayList state = new ArrayList();
			state.Add(base.SaveViewState());
			state.Add((this.SummaryButton as IStateManager).SaveViewState());
			state.Add(_settings == null ? null : (this.ColumnSettings as IStateManager).SaveViewState());
			state.Add(_columnSummaries == null ? null : (this.ColumnSummaries as IStateManager).SaveViewState());
			return state;
		}

		/// <summary>
		/// Loads the view state of the behavior, its summary button, column settings and column summaries.
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadViewState(object savedState)
		{
			ArrayList state = (ArrayList)savedState;
			base.LoadViewState(state[0]);
			if (state[1] != null)
			{
				(this.SummaryButton as IStateManager).LoadViewState(state[1]);
			}
			if (state[2] != null)
			{
				(this.ColumnSettings as IStateManager).LoadViewState(state[2]);
			}
			if (state[3] != null)
			{
				(this.ColumnSummaries as IStateManager).LoadViewState(state[3]);
			}
		}

		/// <summary>
		/// Overrides SaveClientProperties and ensures grid has default values (defaults are set in the dhtml object model for certain tags)
		/// </summary>
		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();
			WriteClientOnlyProperty("srcc", "ig_checkbox_on.gif");
			WriteClientOnlyProperty("srcu", "ig_checkbox_off.gif");
			WriteClientOnlyProperty("srct", " " + SR.GetString("LS_Summary_Checked_Alt"));
			WriteClientOnlyProperty("srut", " " + SR.GetString("LS_Summary_Unchecked_Alt"));
			WriteClientOnlyProperty("srri", this.ResolveCssClass("", (int)SummaryDropdownCSSClasses.DropDownItem));
			WriteClientOnlyProperty("srae", this.AnimationEnabled);
			WriteClientOnlyProperty("srat", this.AnimationType);
			WriteClientOnlyProperty("srad", this.AnimationDurationMs);
			WriteClientOnlyProperty("srsc", this.ColumnSummaries.Count);
			WriteClientOnlyProperty("srsb", this.ShowSummariesButtons);

			// The client gets the localized summary names separated by "|", in enum order without
			// Custom, to match the dropdown items.
			WriteClientOnlyProperty("srsn", this.SumNames);
			// The record count is taken from the first enabled summary column's field, or the row
			// count under custom binding. It is written only when summaries and fields exist, so
			// the lookup has something to resolve.
			ColumnSummaryInfo firstColSumInfo = this.FirstEnabledColSumInfo();
			GridField firstSumField = (firstColSumInfo != null && this.Grid != null && this.Grid.Fields != null)
				? this.Grid.Fields.FromKey(firstColSumInfo.ColumnKey) as GridField : null;
			if (this.ColumnSummaries.GetMaxSummaryCount() > 0 && this.Grid != null
				&& this.Grid.Fields != null && this.Grid.Fields.Count > 0
				&& (this.Grid.CustomBinding || firstSumField != null))
				WriteClientOnlyProperty("srrecnum", this.Grid.CustomBinding 
					? this.Grid.Rows.Count 
					: this.Grid.GetDataView().DataAdapter.Records.GetCount(
						this.GetFieldName(firstSumField)));
			WriteClientOnlyProperty("srmaxsumc", this.ColumnSummaries.GetMaxSummaryRows());
		}

		private ColumnSummaryInfo FirstEnabledColSumInfo()
		{
			foreach (ColumnSummaryInfo columnInfo in this.ColumnSummaries)
			{
				SummaryRowSetting sumRowSetting = this.ColumnSettings[columnInfo.ColumnKey];
				if (sumRowSetting == null || sumRowSetting.Enabled)
				{
					return columnInfo;
				}
			}
			return null;
		}


		/// <summary>
		/// Fills the collection of serializable objects in the behavior
		/// </summary>
		/// <param name="collectionList"></param>
		protected override void SaveClientCollections(ArrayList collectionList)
		{
			base.SaveClientCollections(collectionList);
			collectionList.Add(this.ColumnSettings);
		}

		/// <summary>
		/// Appends the ColumnSetting objects to this behavior's serialized keyvaluepair
		/// </summary>
		/// <param name="data"></param>
		protected override void LoadClientCollections(object[] data)
		{
			// Each client entry maps a column key to its setting properties. A setting missing on
			// the server is created and added first, so client-side changes for new columns are
			// kept.
			Dictionary<string, object> hash = data[0] as Dictionary<string, object>;

			foreach (KeyValuePair<string, object> pair in hash)
			{
				SummaryRowSetting setting = this.ColumnSettings[pair.Key];
				if (setting == null)
				{
					setting = new SummaryRowSetting();
					setting.ColumnKey = pair.Key;
					this.ColumnSettings.Add(setting);
				}
				if (setting != null)
				{
					((IClientState)setting).LoadClientProperties(pair.Value as object[]);
				}
			}
		}

		/// <summary>
		/// Handles client actions that add, remove or clear column summaries.
		/// For more information about events, see the help topic "Handling WebDataGrid Events".
		/// </summary>
		/// <param name="actionType"></param>
		/// <param name="id"></param>
		/// <param name="value"></param>
		/// <param name="tag"></param>
		protected override void OnAction(string actionType, Object id, Object value, Object tag)
		{
			if ("AddSum" == actionType)
			{
				if (value != null)
				{
					this.AddColumnSummaries(value.ToString(), tag);
				}
			}
			else if ("RemoveSum" == actionType)
			{
				if (value != null)
				{
					this.RemoveColumnSummaries(value.ToString(), tag);
				}
			}
			else if ("AddRange" == actionType)
			{
				if (value != null)
				{
					this.AddColumnSummaryRange(value, tag);
				}
			}
			else if ("ClearColumnSummaries" == actionType)
			{
				this.ColumnSummaries.Clear();
			}

			// Any summary change requires a rebind when a data source is set, because values are
			// computed only during data binding.
			if (this.Grid.DataSource != null)
			{
				this.Grid.RequireDataBinding(true);
			}

			// With data view state on, the footer is hidden at once when the last summary is
			// removed; no rebind may happen to reach the DataBound logic.
			if (this.Grid.EnableDataViewState)
			{
				int maxSummaries = _columnSummaries != null ? this.ColumnSummaries.GetMaxSummaryCount() : 0;
				if (maxSummaries == 0)
				{
					this.Grid.ShowFooterInternal = false;
				}
			}
		}

		private void AddColumnSummaryRange(object keys, object value)
		{
			object[] k = keys as object[];
			object[] v = value as object[];

			int i = 0;
			// Keys and values are paired by position, so both arrays must have the same length.
			foreach (object key in k)
			{
				this.AddColumnSummaries(key.ToString(), v[i]);
				i++;
			}
		}

		private void AddColumnSummaries(string columnKey, object value)
		{
			ColumnSummaryInfo columnSummaryInfo = this.ColumnSummaries[columnKey];

			// new column, create the info and add it
			if (columnSummaryInfo == null)
			{
				columnSummaryInfo = new ColumnSummaryInfo();
				columnSummaryInfo.ColumnKey = columnKey;
				this.ColumnSummaries.Add(columnSummaryInfo);
			}

			// A single summary may arrive alone instead of as an array; it is wrapped so both
			// cases share one loop.
			object[] subvalues = value as object[];
			if (subvalues == null)
			{
				subvalues = new object[] { value };
			}

			foreach (object subv in subvalues)
			{
				Dictionary<string, object> vkey = subv as Dictionary<string, object>;
				Summary summary = new Summary();
				// Each entry carries the summary type as "val" and the custom name as "name"; both
				// keys are read without checks.
				summary.SummaryType = (SummaryType)vkey["val"];
				summary.CustomSummaryName = (string)vkey["name"];

				columnSummaryInfo.Summaries.Add(summary);

				// set up dependent field for filtering
				if (this.Grid != null)
				{
					DataSourceObjectView dataView = this.Grid.GetDataView();
					if (dataView != null && dataView.DataAdapter != null)
					{
						// The column is registered as a summary field so the data adapter
						// aggregates it on the next bind.
						dataView.DataAdapter.AddSummaryField(columnKey);
					}
				}
			}
		}

		private void RemoveColumnSummaries(string columnKey, object value)
		{
			ColumnSummaryInfo colSummaryInfo = this.ColumnSummaries[columnKey];

			if (colSummaryInfo != null)
			{
				object[] values = value as object[];
				if (values == null)
				{
					values = new object[] { value };
				}

				foreach (object subv in values)
				{
					Dictionary<string, object> vkey = subv as Dictionary<string, object>;
					Summary summary = null;
					SummaryType type = (SummaryType)vkey["val"];

					if (type == SummaryType.Custom)
					{
						string name = (string)vkey["name"];
						summary = colSummaryInfo.Summaries.CustomSummaryByName(name);
					}
					else
					{
						summary = colSummaryInfo.Summaries[type];
					}

					if (summary != null)
					{
						colSummaryInfo.Summaries.Remove(summary);
					}
				}

				// if there are no more summaries on this column, remove it.
				if (colSummaryInfo.Summaries.Count <= 0)
				{
					this.ColumnSummaries.Remove(colSummaryInfo);
				}
			}
		}

		private string SumNames
		{
			get
			{
				string names = "";
				foreach (SummaryType type in Enum.GetValues(typeof(SummaryType)))
				{
					if (type != SummaryType.Custom)
					{
						names += this.GetCultureInvariantSummaryString(type, string.Empty) + "|";
					}
				}
				// The trailing "|" is cut off; this assumes at least one non-custom summary type
				// exists, otherwise Substring would be given a negative length.
				names = names.Substring(0, names.Length - 1);
				return names;
			}
		}

		#endregion //Save to View State/Load from View State methods


		#endregion //Serialization/Deserialization


		#region State Change Tracking

		/// <summary>
		/// Starts tracking view state of the behavior and its child objects.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.IsTrackingViewState)
			{
				if (_settings != null)
				{
					(_settings as IStateManager).TrackViewState();
				}
				if (_columnSummaries != null)
				{
					(_columnSummaries as IStateManager).TrackViewState();
				}
				if (_summaryButton != null)
				{
					(_summaryButton as IStateManager).TrackViewState();
				}
			}
		}

		#endregion //State Change Tracking

		#endregion //Overrides of ObjectBase

		#region IColumnSettings Implementation

		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get
			{
				// Created lazily like the column summaries, and tracked at once when the behavior
				// already tracks view state, so later edits persist.
				if (_settings == null)
				{
					_settings = new SummaryRowSettings(this.Grid);

					if (this.IsTrackingViewState)
					{
						(_settings as IStateManager).TrackViewState();
					}
				}

				return _settings;
			}
		}

		/// <summary>
		/// Gets the item name.
		/// </summary>
		/// <value></value>
		string IColumnSettings.ItemName
		{
			get { return SR.GetString("FooterSummariesColumnSettingName"); }
		}

		#endregion

		#region Clone and CopyTo methods

		/// <summary>
		/// Returns a copy of the current Behavior object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			SummaryRow clonedObject = base.Clone() as SummaryRow;
			if (_settings != null && ColumnSettings.Count > 0)
			{
				for (int j = ColumnSettings.Count, i = 0; i < j; i++)
				{
					clonedObject.ColumnSettings.Add((SummaryRowSetting)ColumnSettings[i].Clone());
				}
			}
			if (_columnSummaries != null && _columnSummaries.Count > 0)
			{
				for (int j = _columnSummaries.Count, i = 0; i < j; i++)
				{
					clonedObject.ColumnSummaries.Add((ColumnSummaryInfo)ColumnSummaries[i].Clone());
				}
			}
			// The clone shares this behavior's summary button instance instead of a copy.
			clonedObject._summaryButton = this.SummaryButton;
			return clonedObject;
		}

		/// <summary>
		/// Copies the current Behavior object to the target Behavior.
		/// </summary>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);
			SummaryRow cloned = obj as SummaryRow;

			if ( deep == true )
			{
				if (_settings != null && ColumnSettings.Count > 0)
				{
					for (int j = ColumnSettings.Count, i = 0; i < j; i++)
					{
						cloned.ColumnSettings.Add((SummaryRowSetting)ColumnSettings[i].Clone());
					}
				}
				if (_columnSummaries != null && _columnSummaries.Count > 0)
				{
					for (int j = _columnSummaries.Count, i = 0; i < j; i++)
					{
						cloned.ColumnSummaries.Add((ColumnSummaryInfo)ColumnSummaries[i].Clone());
					}
				}
			}
			cloned._summaryButton = this.SummaryButton;
			if (cloned.Grid != null && this.Grid != null)
			{
				// Custom and SummaryCalculated handlers are copied to the target grid; the
				// CalculateSummary handler is not copied here.
				if (this.HasCalculateCustomSummaryHandled)
				{
					cloned.Grid.GridEvents.AddHandler(WebDataGrid.EventCalculateCustomSummaryID, 
						this.Grid.GridEvents[WebDataGrid.EventCalculateCustomSummaryID]);
				}
				if (this.HasSummaryCalculatedHandled)
				{
					cloned.Grid.GridEvents.AddHandler(WebDataGrid.EventSummaryCalculatedID, 
						this.Grid.GridEvents[WebDataGrid.EventSummaryCalculatedID]);
				}
			}
		}

		/// <summary>
		/// Copies events from the band
		/// </summary>
		/// <param name="band"></param>
		void IInheritableBehavior.CopyBandEvents(IBand band)
		{
			// Summary events are taken from the band, or from the hierarchical grid's top-level
			// view, so child grids raise the same handlers as their source.
			if (this.Grid != null)
			{
				if (band is Band)
				{
					EventHandlerList eventList = (band as Band).BehaviorEvents;
					if (eventList[Band.EventCalculateCustomSummaryID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventCalculateCustomSummaryID,
							eventList[Band.EventCalculateCustomSummaryID]);
					}

					if (eventList[Band.EventCalculateSummaryID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventCalculateSummaryID,
							eventList[Band.EventCalculateSummaryID]);
					}

					if (eventList[Band.EventSummaryCalculatedID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventSummaryCalculatedID, 
							eventList[Band.EventSummaryCalculatedID]);
					} 

				}
				else if (band is WebHierarchicalDataGrid)
				{
					EventHandlerList eventList = (band as WebHierarchicalDataGrid).GridView.GridEvents;
					if (eventList[WebDataGrid.EventCalculateCustomSummaryID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventCalculateCustomSummaryID,
							eventList[WebDataGrid.EventCalculateCustomSummaryID]);
					}

					if (eventList[WebDataGrid.EventCalculateSummaryID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventCalculateSummaryID,
							eventList[WebDataGrid.EventCalculateSummaryID]);
					}

					if (eventList[WebDataGrid.EventSummaryCalculatedID] != null)
					{
						this.Grid.GridEvents.AddHandler(WebDataGrid.EventSummaryCalculatedID,
							eventList[WebDataGrid.EventSummaryCalculatedID]);
					}

				}
			}
		}


		#endregion //Clone and CopyTo methods
	}

	#endregion

}
