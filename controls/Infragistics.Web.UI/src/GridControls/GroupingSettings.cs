/*
 * Holds the grouping configuration for one level of a hierarchical grid, either the grid itself or
 * one of its child bands, with each simple value stored in ViewState under a short key. Every
 * public setting has an internal Resolved counterpart: on a child band with nothing stored at that
 * level, it asks the owning level's settings, and so on up to the grid. The grouped-column list,
 * the per-column settings and the remove button are created only when first read, and they join
 * view-state tracking at that point. ProcessCallBack applies grouping changes sent from the client
 * to the addressed band, raising the grid's changing and changed events and forcing a rebind. The
 * remaining overrides carry view state and client state in fixed positional orders that the save
 * and load sides must keep in step.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections;
using Infragistics.Web.UI.Framework;
using Infragistics.Shared;



namespace Infragistics.Web.UI.GridControls
{

	/// <summary>
	/// One instance is owned by each IBand. The _band reference decides whether Resolved values
	/// stop at this level or fall back to a parent level.
	/// </summary>
	public class GroupingSettings : ObjectBase, IColumnSettings
	{

		#region Constants

		/// <summary>
		/// Used both as the IndentationFactor getter fallback and in its DefaultValue attribute, so
		/// the designer treats 20 as unchanged and does not persist it.
		/// </summary>
		internal const int DefaultIndentFactor = 20;

		// Remove Button Images
		public const string RemoveBtnImageUrl = "ighg_Remove.gif";
		/// <summary>
		/// These three file names are handed to SetupDefaultImages each time InitializeRemoveButton
		/// builds a button, so the button has images even when none were configured.
		/// </summary>
		public const string RemoveBtnImageUrlHovered = "ighg_RemoveHover.gif";
		public const string RemoveBtnImageUrlPressed = "ighg_RemovePressed.gif";

		#endregion // Constants

		#region Private Members

		#region ViewState Property Keys

		/// <summary>
		/// Each property is stored in ViewState under one of these keys. The Resolved properties
		/// test ViewState for null under the same key to tell "never set here" apart from "set to
		/// the default value", so every key must stay unique and unchanged between postbacks.
		/// </summary>
		private const string ENABLE_COLUMN_GROUPING = "P0";
		private const string ENABLE_INHERITANCE = "P1";
		private const string GROUPED_ROW_CSS_CLASS = "P2";
		private const string GROUPED_COLUMN_CSS_CLASS = "P3";
		private const string GROUPED_BAND_CSS_CLASS = "P4";
		private const string SHOW_REMOVE_BUTTON = "P5";
		private const string GROUPED_ROW_TEXT_MASK = "P6";
		private const string TOP_DRAG_INDICATOR_CSS_CLASS = "P7";
		private const string MIDDLE_DRAG_INDICATOR_CSS_CLASS = "P8";
		private const string BOTTOM_DRAG_INDICATOR_CSS_CLASS = "P9";
		private const string DRAG_MARKUP_CSS_CLASS = "P10";
		private const string INDENTATION_FACTOR = "P11";
		private const string ASCENDING_IMAGE_URL_PROP = "P12";
		private const string DESCENDING_IMAGE_URL_PROP = "P13";
		private const string ASCENDING_IMAGE_ALT_PROP = "P14";
		private const string DESCENDING_IMAGE_ALT_PROP = "P15";
		private const string INITIAL_EXPAND_STATE = "P16";
		private const string SHOW_BAND_IN_GROUP_BY_AREA = "P17";
		#endregion // ViewState State Keys

		#region Private Vars

		/// <summary>
		/// Static, so one comparer is shared by every instance. ResolveGroupComparer returns it for
		/// any column that has no comparer of its own.
		/// </summary>
		private static DefaultGroupComparer _defaultGroupComparer = new DefaultGroupComparer();
		/// <summary>
		/// Stays null until GroupedColumns is first read. SaveViewState uses that null to write an
		/// empty slot instead of forcing the collection into existence.
		/// </summary>
		private GroupedColumns _groupedColumns;
		/// <summary>
		/// Built by InitializeRemoveButton. HasRemoveButton reports whether it exists without
		/// creating it.
		/// </summary>
		private GridBehaviorsImageButton _removeButton;
		/// <summary>
		/// Backing store for the explicit IColumnSettings.ColumnSettings property, created on first
		/// read.
		/// </summary>
		private ColumnGroupingSettings _settings;
		/// <summary>
		/// Null when the settings stand alone, the grid itself at the root, or a Band whose
		/// OwnerCollection.Owner is the parent level that Resolved properties and
		/// EnableColumnGroupingResolved fall back to.
		/// </summary>
		private IBand _band = null;

		#endregion // Private Vars

		#endregion // Private Members			


		#region Constructor

		/// <summary>
		/// Only records the owner. Every sub-object is created lazily, so constructing an instance
		/// writes no state.
		/// </summary>
		public GroupingSettings( IBand band )
		{			
			this._band = band;
		}

		#endregion // Constructor

		#region Public Properties

		#region EnableColumnGrouping

		/// <summary>
		/// Gets or Sets a value specifying if Column Grouping is enabled.
		/// </summary>
		[DefaultValue( DefaultableBoolean.NotSet )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_GS_P_EnableColumnGrouping" )]
		public virtual DefaultableBoolean EnableColumnGrouping
		{
			get
			{
				// NotSet is returned when nothing is stored. EnableColumnGroupingResolved reads
				// that as "inherit from the parent level".
				return this.GetValue<DefaultableBoolean>( ENABLE_COLUMN_GROUPING, DefaultableBoolean.NotSet );
			}
			set
			{
				this.SetValue( ENABLE_COLUMN_GROUPING, value );
			}
		}

		#endregion //EnableColumnGrouping		
    
		#region InitialExpandState
		/// <summary>
		/// Gets or sets the initial expanded state of the data rows.
		/// </summary>
		[LocalizedDescription( "LD_GS_P_InitialRowExpandState" )]
		[DefaultValue(ExpandState.Expanded)]
		[NotifyParentProperty( true )]
		public ExpandState InitialRowExpandState
		{
			get
			{
				return this.GetValue<ExpandState>( INITIAL_EXPAND_STATE, ExpandState.Expanded );
			}
			set
			{
				this.SetValue( INITIAL_EXPAND_STATE, value );
			}
		}
		/// <summary>
		/// On a child band with nothing stored under INITIAL_EXPAND_STATE, this recurses into the
		/// owner's settings, and the recursion ends at the grid or at a null band. Example: the
		/// grid stores Collapsed and the child stores nothing, so the child resolves to Collapsed.
		/// If the child explicitly stores Expanded, its ViewState entry is non-null and Expanded
		/// wins, even though it equals the default.
		/// </summary>
		internal ExpandState InitialRowExpandStateResolved
		{
			get
			{
				// Any owner that is not the grid is cast to Band to reach its OwnerCollection.
				// Every other Resolved property below uses the same test.
				if (this._band != null && !(this._band is WebHierarchicalDataGrid))
				{
					// Checking the raw ViewState entry rather than the getter matters here,
					// because the getter would return the default and hide the fact that nothing
					// was set.
					if ( this.ViewState[INITIAL_EXPAND_STATE] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.InitialRowExpandStateResolved;
				}
				return InitialRowExpandState;
			}
		}
		#endregion // InitialExpandState

		#region ShowBandInGroupByArea

		/// <summary>
		/// Gets or Sets a value specifying if the source Band will be displayed as a part of the GroupBy area.
		/// </summary>
		[LocalizedDescription("LD_GS_P_ShowBandInGroupByArea")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowBandInGroupByArea
		{
			get
			{
				return GetValue(SHOW_BAND_IN_GROUP_BY_AREA, true);
			}
			set
			{
				this.SetValue(SHOW_BAND_IN_GROUP_BY_AREA, value);
			}
		}

		/// <summary>
		/// Same fallback walk as InitialRowExpandStateResolved. An explicit false on a child band
		/// stops the walk and hides the band, even if the grid says true.
		/// </summary>
		internal bool ShowBandInGroupByAreaResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[SHOW_BAND_IN_GROUP_BY_AREA] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.ShowBandInGroupByAreaResolved;
				}
				return this.ShowBandInGroupByArea;
			}
		}

		#endregion //ShowBandInGroupByArea

		#region ColumnSettings

		/// <summary>
		/// By the component-model ShouldSerialize convention, returning true makes the designer
		/// always write ColumnSettings markup, even for an empty collection.
		/// </summary>
		protected bool ShouldSerializeColumnSettings()
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of ColumnGroupingSetting objects that can provide column specific grouping settings.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[NotifyParentProperty( true )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[Editor( "Infragistics.Web.UI.Design.GroupedColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[LocalizedDescription( "LD_GS_P_ColumnSettings" )]
		public ColumnGroupingSettings ColumnSettings
		{
			get
			{
				// Goes through the explicit interface implementation, so lazy creation and
				// tracking are handled in one place.
				return ( (IColumnSettings)this ).ColumnSettings as ColumnGroupingSettings;
			}
		}

		#endregion //ColumnSettings

		#region GroupedColumns

		protected bool ShouldSerializeGroupedColumns()
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of GroupedColumns objects.
		/// </summary>
		/// <remarks>
		/// Use this collection to apply the level grouping in the client side.
		/// </remarks>
		[Editor( "Infragistics.Web.UI.Design.GroupedColumnsItemCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[LocalizedDescription( "LD_GS_P_GroupedColumns" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[NotifyParentProperty( true )]		
		[PersistenceMode( PersistenceMode.InnerProperty )]
		public GroupedColumns GroupedColumns
		{
			get
			{
				// Created on first read, with this settings object passed in as the collection's
				// owner.
				if ( this._groupedColumns == null )
				{
					this._groupedColumns = new GroupedColumns( this );
					// If this object is already tracking, the new collection must start tracking
					// at once. Otherwise changes made to it in this request would be left out of
					// SaveViewState.
					if ( ((IStateManager)this).IsTrackingViewState )
					{
						((IStateManager)this._groupedColumns).TrackViewState();
					}
				}

				return this._groupedColumns;
			}
		}

		#endregion // GroupedColumns

		#region GroupedRowCssClass

		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to render the data rows that are groups. 
		/// </summary>
		[LocalizedDescription( "LD_GS_P_GroupedRowCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string GroupedRowCssClass
		{
			get
			{
				return this.GetValue<string>( GROUPED_ROW_CSS_CLASS, string.Empty );
			}
			set
			{
				this.SetValue( GROUPED_ROW_CSS_CLASS, value );
			}
		}
		/// <summary>
		/// Falls back level by level while a band has no stored class. Example: the grid stores
		/// "grp" and a child stores nothing, so the child resolves to "grp".
		/// </summary>
		internal string GroupedRowCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[GROUPED_ROW_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.GroupedRowCssClassResolved;
				}
				
				return this.GroupedRowCssClass;
			}
		}
		#endregion // GroupedRowCssClass

		#region GroupedColumnLabelCssClass

		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to render the header that flags a grouped column. 
		/// </summary>
		[LocalizedDescription( "LD_GS_P_GroupedColumnLabelCssClass" )]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string GroupedColumnLabelCssClass
		{
			get
			{
				return this.GetValue<string>( GROUPED_COLUMN_CSS_CLASS, string.Empty );
			}
			set
			{
				this.SetValue( GROUPED_COLUMN_CSS_CLASS, value );
			}
		}

		/// <summary>
		/// Same fallback walk. SaveClientProperties combines the result with three different style
		/// roles.
		/// </summary>
		internal string GroupedColumnLabelCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[GROUPED_COLUMN_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.GroupedColumnLabelCssClassResolved;
				}


				return this.GroupedColumnLabelCssClass;
			}
		}
		#endregion // GroupedColumnLabelCssClass

		#region GroupedBandCssClass

		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to render the header that flags a grouped band. 
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_GS_P_GroupedBandCssClass" )]
		[NotifyParentProperty( true )]
		public string GroupedBandCssClass
		{
			get
			{
				return this.GetValue<string>( GROUPED_BAND_CSS_CLASS, string.Empty );
			}
			set
			{
				this.SetValue( GROUPED_BAND_CSS_CLASS, value );
			}
		}
		/// <summary>
		/// Same fallback walk as the other CSS class properties, ending at the grid's own value or
		/// an empty string.
		/// </summary>
		internal string GroupedBandCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[GROUPED_BAND_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.GroupedBandCssClassResolved;
				}

				return this.GroupedBandCssClass;
			}
		}
		#endregion // GroupedBandCssClass

		#region ShowRemoveButton

		/// <summary>
		/// Gets or Sets a value specifying if the Remove Button is displayed with every grouped element
		/// </summary>
		[LocalizedDescription( "LD_GS_P_ShowRemoveButton" )]
		[DefaultValue( true )]
		[NotifyParentProperty( true )]
		public bool ShowRemoveButton
		{
			get
			{
				return this.GetValue<bool>( SHOW_REMOVE_BUTTON, true );
			}
			set
			{
				this.SetValue( SHOW_REMOVE_BUTTON, value );
			}
		}
		/// <summary>
		/// Resolved value sent to the client as gsShowRemvBtn; same parent fallback when nothing is
		/// stored at this level.
		/// </summary>
		internal bool ShowRemoveButtonResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[SHOW_REMOVE_BUTTON] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.ShowRemoveButtonResolved;
				}

				return this.ShowRemoveButton;
			}
		}
		#endregion // ShowRemoveButton

		#region RemoveButton

		/// <summary>
		/// Gets the Remove Button seetings.
		/// </summary>
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_GS_P_RemoveButton" )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[LocalizedCategory( "LC_Appearance" )]
		public GridBehaviorsImageButton RemoveButton
		{
			// The first read builds the button, so simply reading this property has a side effect.
			// Use HasRemoveButton to test for existence.
			get
			{
				if ( _removeButton == null )
				{
					this.InitializeRemoveButton();
				}

				return _removeButton;
			}
		}

		/// <summary>
		/// Finds the grid (the owner itself, or Band.Owner for a child band) and builds a new
		/// button bound to the grid's RunBot. It carries alt text and the three image URLs over
		/// from this level's existing button if there is one, otherwise from the grid-level button
		/// if that has been created, then applies the default images.
		/// </summary>
		internal GridBehaviorsImageButton InitializeRemoveButton()
		{
			WebHierarchicalDataGrid whdg = null;
			if ( null != this._band )
			{
				
				if ( this._band is WebHierarchicalDataGrid)
					whdg = (WebHierarchicalDataGrid)this._band;
				else
					whdg = ((Band)this._band).Owner;
			}

			if ( whdg == null )
			{
				// With no owning grid, the button is built around a RunBot constructed here
				// instead of a grid's RunBot, and nothing is copied.
				this._removeButton = new GridBehaviorsImageButton( new Infragistics.Web.UI.Framework.RunBot( (IControlMain)whdg ), "", SR.GetString("LD_WHDG_RemoveBtnToolTip") );
			}
			else
			{
				GridBehaviorsImageButton newRemoveButton = new GridBehaviorsImageButton( whdg.RunBot, "", SR.GetString("LD_WHDG_RemoveBtnToolTip") );

				// True only when the method is called again after the button exists. The old
				// button's settings are copied before the field is replaced below, so
				// reinitialising keeps what the user set.
				if ( this.HasRemoveButton )
				{
					newRemoveButton.AltText = this._removeButton.AltText;
					newRemoveButton.ImageUrl = this._removeButton.ImageUrl;
					newRemoveButton.HoverImageUrl = this._removeButton.HoverImageUrl;
					newRemoveButton.PressedImageUrl = this._removeButton.PressedImageUrl;
				}
				else if ( whdg.GroupingSettings.HasRemoveButton )
				{
					newRemoveButton.AltText = whdg.GroupingSettings.RemoveButton.AltText;
					newRemoveButton.ImageUrl = whdg.GroupingSettings.RemoveButton.ImageUrl;
					newRemoveButton.HoverImageUrl = whdg.GroupingSettings.RemoveButton.HoverImageUrl;
					newRemoveButton.PressedImageUrl = whdg.GroupingSettings.RemoveButton.PressedImageUrl;
				}

				this._removeButton = newRemoveButton;
			}

			// Runs on both branches. The three constants serve as the defaults for images that
			// were not set.
			this._removeButton.SetupDefaultImages(RemoveBtnImageUrl, RemoveBtnImageUrlHovered, RemoveBtnImageUrlPressed);

			return this._removeButton;
		}

		/// <summary>
		/// Lets SaveViewState, TrackViewState and InitializeRemoveButton test for the button
		/// without triggering the lazy creation in the RemoveButton getter.
		/// </summary>
		internal bool HasRemoveButton
		{
			get
			{
				return this._removeButton != null;
			}
		}

		#endregion // RemoveButton

		#region GroupedRowTextMask

		/// <summary>
		/// Gets or Sets a value specifing the text mask used on the data rows that are groups.
		/// </summary>
		[DefaultValue( "{0}: {1} ({2})" )]
		[LocalizedDescription( "LD_GS_P_GroupedRowTextMask" )]
		[NotifyParentProperty( true )]
		public string GroupedRowTextMask
		{
			get
			{
				return this.GetValue<string>( GROUPED_ROW_TEXT_MASK, "{0}: {1} ({2})" );
			}
			set
			{
				this.SetValue( GROUPED_ROW_TEXT_MASK, value );
			}
		}
		/// <summary>
		/// Falls back to the parent level's mask while this band stores none, ending at the
		/// three-placeholder default.
		/// </summary>
		internal string GroupedRowTextMaskResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[GROUPED_ROW_TEXT_MASK] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.GroupedRowTextMaskResolved;
				}
				
				return this.GroupedRowTextMask;
			}
		}
		#endregion // GroupedRowTextMask

		#region IndentationFactor

		/// <summary>
		/// Gets or Sets a value specifying the pixel count used to calculate the left-spacing on data rows that are groups.
		/// </summary>
		[DefaultValue( DefaultIndentFactor )]
		[LocalizedDescription( "LD_GS_P_IndentationFactor" )]
		[NotifyParentProperty( true )]
		public int IndentationFactor
		{
			get
			{
				return this.GetValue<int>(INDENTATION_FACTOR, DefaultIndentFactor );
			}
			set
			{
				this.SetValue( INDENTATION_FACTOR, value );
			}
		}
		/// <summary>
		/// Example: the grid stores 30 and a child band stores nothing, so the child resolves to
		/// 30. With nothing stored anywhere, the result is DefaultIndentFactor (20).
		/// </summary>
		internal int IndentationFactorResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[INDENTATION_FACTOR] == null )
						return ((IBand)((Band)_band).OwnerCollection.Owner ).GroupingSettings.IndentationFactorResolved;
				}				

				return this.IndentationFactor;
			}
		}
		#endregion // IndentationFactor

		#region TopDragIndicatorCssClass
		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to apply to the drop indicator above the "center" drop target. 
		/// </summary>
		[LocalizedDescription( "LD_P_TopDragIndicatorCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string TopDragIndicatorCssClass
		{
			get
			{
				return this.GetValue<string>( TOP_DRAG_INDICATOR_CSS_CLASS, "" );
			}
			set
			{
				this.SetValue( TOP_DRAG_INDICATOR_CSS_CLASS, value );
			}
		}

		/// <summary>
		/// Sent to the client as gsTopDrgCss after ResolveCssClass prefixes the role style. Same
		/// parent fallback.
		/// </summary>
		internal string TopDragIndicatorCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[TOP_DRAG_INDICATOR_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.TopDragIndicatorCssClassResolved;
				}

				return this.TopDragIndicatorCssClass;
			}
		}
		#endregion // TopDragIndicatorCssClass

		#region MiddleDragIndicatorCssClass
		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to apply to the drop indicator above the "center" drop target. 
		/// </summary>
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_P_MiddleDragIndicatorCssClass" )]
		[DefaultValue( "" )]
		public string MiddleDragIndicatorCssClass
		{
			get
			{
				return this.GetValue<string>( MIDDLE_DRAG_INDICATOR_CSS_CLASS, "" );
			}
			set
			{
				this.SetValue( MIDDLE_DRAG_INDICATOR_CSS_CLASS, value );
			}
		}

		/// <summary>
		/// Sent to the client as gsMddlDrgCss after ResolveCssClass prefixes the role style. Same
		/// parent fallback.
		/// </summary>
		internal string MiddleDragIndicatorCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[MIDDLE_DRAG_INDICATOR_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.MiddleDragIndicatorCssClassResolved;
				}

				return this.MiddleDragIndicatorCssClass;
			}
		}
		#endregion // MiddleDragIndicatorCssClass

		#region BottomDragIndicatorCssClass
		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to apply to the drop indicator above the "center" drop target. 
		/// </summary>
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_P_BottomDragIndicatorCssClass" )]
		[DefaultValue( "" )]
		public string BottomDragIndicatorCssClass
		{
			get
			{
				return this.GetValue<string>( BOTTOM_DRAG_INDICATOR_CSS_CLASS, "" );
			}
			set
			{
				this.SetValue( BOTTOM_DRAG_INDICATOR_CSS_CLASS, value );
			}
		}

		/// <summary>
		/// Sent to the client as gsBtmDrgCss after ResolveCssClass prefixes the role style. Same
		/// parent fallback.
		/// </summary>
		internal string BottomDragIndicatorCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[BOTTOM_DRAG_INDICATOR_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.BottomDragIndicatorCssClassResolved;
				}

				return this.BottomDragIndicatorCssClass;
			}
		}
		#endregion // BottomDragIndicatorCssClass

		#region DragMarkupCssClass

		/// <summary>
		/// Gets or Sets a value specifing the name of the Cascading StyleSheet class used to render the Column Dragging and Repositioning display markup. 
		/// </summary>
		[LocalizedDescription( "LD_P_DragMarkupCssClass" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		public string DragMarkupCssClass
		{
			get
			{
				return this.GetValue<string>( DRAG_MARKUP_CSS_CLASS, "" );
			}
			set
			{
				this.SetValue( DRAG_MARKUP_CSS_CLASS, value );
			}
		}
		/// <summary>
		/// Sent to the client as gsDrgMarkCss as is, with no role style prefixed, unlike the three
		/// drag indicator classes.
		/// </summary>
		internal string DragMarkupCssClassResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[DRAG_MARKUP_CSS_CLASS] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.DragMarkupCssClassResolved;
				}

				return this.DragMarkupCssClass;
			}
		}
		#endregion // DragMarkupCssClass

		#region AscendingImageUrl

		/// <summary>
		/// Gets or Sets a value specifing the name of the file used to render the up-sort image. 
		/// </summary>
		[Editor( "Infragistics.Web.UI.Design.GridBehaviorImageBtnUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[DefaultValue( "")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		[UrlProperty]
		[LocalizedDescription("LD_GS_P_AscendingImageUrl")]
		public string AscendingImageUrl
		{
			get
			{
				return this.GetValue<string>( ASCENDING_IMAGE_URL_PROP, string.Empty );
			}
			set
			{
				this.SetValue( ASCENDING_IMAGE_URL_PROP, value );
			}
		}
		/// <summary>
		/// Same fallback walk. The value comes from the nearest level that stored a URL, or empty
		/// when none did.
		/// </summary>
		internal string AscendingImageUrlResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[ASCENDING_IMAGE_URL_PROP] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.AscendingImageUrlResolved;
				}
				
				return this.AscendingImageUrl;
			}
		}
		#endregion // AscendingImageUrl

		#region DescendingImageUrl

		/// <summary>
		/// Gets or Sets a value specifing the name of the file used to render the down-sort image. 
		/// </summary>
		[UrlProperty]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		[Editor( "Infragistics.Web.UI.Design.GridBehaviorImageBtnUrlEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[LocalizedDescription("LD_GS_P_DescendingImageUrl")]
		public string DescendingImageUrl
		{
			get
			{
				return this.GetValue<string>( DESCENDING_IMAGE_URL_PROP, string.Empty );
			}
			set
			{
				this.SetValue( DESCENDING_IMAGE_URL_PROP, value );
			}
		}
		/// <summary>
		/// Same fallback walk as AscendingImageUrlResolved.
		/// </summary>
		internal string DescendingImageUrlResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[DESCENDING_IMAGE_URL_PROP] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.DescendingImageUrlResolved;
				}

				return this.DescendingImageUrl;
			}
		}
		#endregion // DescendingImageUrl

		#region AscendingImageAltText
		/// <summary>
		/// Gets or Sets a value specifing the AlternateText attribute for the up-sort image.
		/// </summary>
		[DefaultValue( "Ascending" )]
		[LocalizedDescription("LD_WDG_S_P_AscendingImageAltText")]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		public string AscendingImageAltText
		{
			get
			{
				// When nothing is stored, the text comes from a localized resource string rather
				// than a literal.
				return this.GetValue<string>( ASCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_AscendingImageToolTip") );
			}
			set
			{
				this.SetValue( ASCENDING_IMAGE_ALT_PROP, value );
			}
		}
		internal string AscendingImageAltTextResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[ASCENDING_IMAGE_ALT_PROP] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.AscendingImageAltTextResolved;
				}

				// Same fallback walk. A level without a stored value ends at the grid's localized
				// default text.
				return this.AscendingImageAltText;
			}
		}
		#endregion // AscendingImageAltText

		#region DescendingImageAltText
		/// <summary>
		/// Gets or Sets a value specifing the AlternateText attribute for the down-sort image.
		/// </summary>
		[LocalizedDescription("LD_WDG_S_P_DescendingImageAltText")]
		[DefaultValue( "Descending" )]
		[NotifyParentProperty( true )]
		[LocalizedCategory( "LC_Appearance" )]
		public string DescendingImageAltText
		{
			get
			{
				
				// Localized fallback, like the ascending alt text.
				return this.GetValue<string>( DESCENDING_IMAGE_ALT_PROP, SR.GetString("LD_WDG_S_P_DescendingImageToolTip")  );
			}
			set
			{
				this.SetValue( DESCENDING_IMAGE_ALT_PROP, value );
			}
		}
		internal string DescendingImageAltTextResolved
		{
			get
			{
				if ( this._band != null && !(this._band is WebHierarchicalDataGrid) )
				{
					if ( this.ViewState[DESCENDING_IMAGE_ALT_PROP] == null )
						return ((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.DescendingImageAltTextResolved;
				}

				// Same fallback walk as AscendingImageAltTextResolved.
				return this.DescendingImageAltText;
			}
		}
		#endregion // DescendingImageAltText

		#region ResolveGroupComparer

		/// <summary>
		/// Looks up this level's setting for the column key. A custom comparer is used only if the
		/// setting exists and has one; otherwise the shared default is returned. Example: a setting
		/// for "Price" with no comparer still yields the default. The lookup reads ColumnSettings,
		/// which creates the collection if it is missing.
		/// </summary>
		public IGroupEqualityComparer ResolveGroupComparer( string columnKey )
		{
			ColumnGroupingSetting columnSetting =  this.ColumnSettings[columnKey];

			if ( columnSetting != null && columnSetting.GroupComparer != null )
				return columnSetting.GroupComparer;

			return _defaultGroupComparer; 
		}
		#endregion // ResolveGroupComparer

		#endregion // Public Properties			

		#region Implementation IColumnSettings

		#region ColumnSettings
		/// <summary>
		/// Created on first read. Like GroupedColumns, it starts tracking immediately if this
		/// object is already tracking view state.
		/// </summary>
		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get 
			{ 
				if ( _settings == null )
				{
					_settings = new ColumnGroupingSettings();
					if ( ((IStateManager)this).IsTrackingViewState )
						((IStateManager)this._settings).TrackViewState();
				}
				
				return this._settings;
			}
		}
		#endregion //ColumnSettings

		#region ItemName
		/// <summary>
		/// Display name for the items of the column settings collection, taken from resources.
		/// </summary>
		string IColumnSettings.ItemName
		{
			get
			{
				return SR.GetString( "ColumnGroupingSettingName" );
			}
		}
		#endregion // ItemName

		#endregion // Implementation IColumnSettings

		#region Base Method Overrides

		#region ToString

		/// <summary>
		/// Returns a string for property grid display.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Returns an empty string so the property grid shows no summary text beside the
			// expandable object.
			return string.Empty;
		}

		#endregion // ToString

		#endregion // Base Method Overrides

		#region Internal Properties

        /// <summary>
        /// Exposes the owner passed to the constructor, which may be null.
        /// </summary>
        internal IBand Band
        {
            get { return _band; }
        }

		/// <summary>
		/// NotSet means "inherit". A null band or the grid itself resolves to true, and a child
		/// band takes its owner's resolved value. Explicit True or False always wins at its own
		/// level. Example: the grid is NotSet and a child is NotSet, so both are true. The grid is
		/// False and a child is NotSet, so the child is false. The grid is False and a child is
		/// True, so the child is true.
		/// </summary>
		internal bool EnableColumnGroupingResolved
		{
			get 
			{
				if ( this.EnableColumnGrouping == DefaultableBoolean.NotSet )
				{
					return this._band == null ||
						 this._band is WebHierarchicalDataGrid ||
						((IBand)((Band)this._band).OwnerCollection.Owner).GroupingSettings.EnableColumnGroupingResolved;
				}
				if ( this.EnableColumnGrouping == DefaultableBoolean.True )
					return true;

				return false;
			}
		}

		#endregion // EnableColumnGroupingResolved

		#region Private Methods

		/// <summary>
		/// The address is underscore-separated. The first segment always maps to the grid, whatever
		/// its text, and each later segment is a child index into the previous band's Bands.
		/// Example: "0_2_1" gives whdg.Bands[2].Bands[1], and a single segment gives the grid
		/// itself. A non-numeric later segment makes int.Parse throw.
		/// </summary>
		private IBand GetBandFromStringAddress( WebHierarchicalDataGrid whdg, string bandAdr  )
		{
			string[] bands = bandAdr.Split(new char[] { '_' });
			IBand band = null;

			for ( int i = 0; i < bands.Length; i++)
			{
				if ( i == 0 )
				{
					band = whdg;
				}
				else
				{
					band = band.Bands[int.Parse(bands[i])];
				}
			}

			return band;
		}

		/// <summary>
		/// Called after every grouping change and before the changed event fires. It partly resets
		/// the grid view, marks its records for clearing and requests a data rebind, so the rows
		/// are regrouped on the next bind.
		/// </summary>
		private void ResetGridViewForGrouping(WebHierarchicalDataGrid whdg)
		{
			whdg.GridView.PartialResetToDefault();
			whdg.GridView.RequireRecordsClear = true;
			whdg.GridView.RequireDataBinding( true );
		}
		#endregion // Private Methods

		/// <summary>
		/// Dispatches on the action name sent by the client. Each branch finds the target band by
		/// address, asks OnGroupedColumnsChanging (a true result cancels), edits that band's own
		/// GroupedColumns (not necessarily this instance's), resets the view, then raises
		/// OnGroupedColumnsChanged. The returned action carries a code (0 group or insert, 1
		/// ungroup, 2 move, 3 sort direction) plus the band's index address.
		/// </summary>
		internal WHDG_CallBackAction ProcessCallBack(WebHierarchicalDataGrid whdg, string type, Dictionary<string, object> actionInfo )
		{
			if ( type == "removeGrpCol" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				if ( band != null )
				{
					string colKey = actionInfo["colKey"] as string;
					// A key that is not currently grouped gives null, and the branch then does
					// nothing.
					GroupedColumn column = band.GroupingSettings.GroupedColumns[colKey];

					if ( column != null )
					{
						// The changing handler's return value is negated: true means cancelled, so
						// the column is removed only on false.
						if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Ungroup, new GroupedColumn[] { column } ) )
						{
							band.GroupingSettings.GroupedColumns.Remove( column );

							this.ResetGridViewForGrouping( whdg );
							whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Ungroup );

							// fireEvnt must be present as a boxed bool. When it is false, the
							// branch falls through and returns null even though the removal was
							// applied.
							bool fireEvnt = ( bool ) actionInfo["fireEvnt"];
							if ( fireEvnt )
								return new WHDG_CallBackAction( 1, band.BandIndexAddress );
						}
					}

				}
			}
			else if ( type == "removeGrpColRng" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );
				// Each entry is cast to string, so the client must send plain key strings.
				object[] colKeys = actionInfo["colKeys"] as object[];

				if ( band != null && colKeys != null )
				{
					GroupedColumn[] cols = new GroupedColumn[colKeys.Length];

					// Gather the columns
					for ( int i = 0; i < colKeys.Length; i++ )
					{
						string colKey = ( string ) colKeys[i];
						// Every column is collected first, so the changing handler sees the whole
						// range in one call and cancelling it keeps all of them.
						cols[i] = band.GroupingSettings.GroupedColumns[colKey];
					}

					// Range removal reports no client action. The method returns null even after a
					// successful change.
					if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Ungroup, cols ) )
					{
						// Remove Range
						for ( int i = 0; i < cols.Length; i++ )
						{
							band.GroupingSettings.GroupedColumns.Remove( cols[i] );
						}

						this.ResetGridViewForGrouping( whdg );
						whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Ungroup );
					}
				}
			}
			else if ( type == "addGrpCol" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				if ( band != null )
				{
					string colKey = actionInfo["colKey"] as string;
					// A fresh column is built from the key. sortDir is optional and leaves the
					// constructor's direction when absent or null.
					GroupedColumn column = new GroupedColumn( colKey );

					// Apply the SortDirection if given.
					if ( actionInfo.ContainsKey( "sortDir") && actionInfo["sortDir"] != null )
					{
						column.SortDirection = ( GroupingSortDirection ) actionInfo["sortDir"];
					}

					if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Group, new GroupedColumn[] { column } ) )
					{
						band.GroupingSettings.GroupedColumns.Add( column );

						this.ResetGridViewForGrouping( whdg );
						whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Group );

						bool fireEvnt = ( bool ) actionInfo["fireEvnt"];
						if ( fireEvnt )
							return new WHDG_CallBackAction( 0, band.BandIndexAddress );


					}
				}
			}
			else if ( type == "insertGrpCol" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				if ( band != null )
				{
					string colKey = actionInfo["colKey"] as string;
					GroupedColumn column = new GroupedColumn( colKey );

					// Apply the SortDirection if given.
					if ( actionInfo.ContainsKey( "sortDir") && actionInfo["sortDir"] != null )
					{
						column.SortDirection = ( GroupingSortDirection ) actionInfo["sortDir"];
					}

					// colIdx is required here; a missing entry makes the dictionary indexer throw.
					int colIdx = ( int ) actionInfo["colIdx"];

					if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Group, new GroupedColumn[] { column } ) )
					{
						// Dangerous if colIdx is greater than number of groups.
						if ( colIdx >= band.GroupingSettings.GroupedColumns.Count )
						{
							band.GroupingSettings.GroupedColumns.Add( column );
						}
						else
						{					
							band.GroupingSettings.GroupedColumns.Insert( colIdx, column );
						}

						this.ResetGridViewForGrouping( whdg );
						whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Group );

						// Unlike addGrpCol, insert returns the group action whether or not
						// fireEvnt is set.
						return new WHDG_CallBackAction( 0, band.BandIndexAddress );
					}
				}
			}
			else if ( type == "moveGrpCol" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				if ( band != null )
				{
					string colKey = actionInfo["colKey"] as string;
					GroupedColumn column = band.GroupingSettings.GroupedColumns[colKey];
					int colIdx = ( int ) actionInfo["colIdx"];

					// The target index is passed to the changing handler so it can inspect or veto
					// the move.
					if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Move, new GroupedColumn[] { column }, colIdx ) )
					{
						// A target past the last position moves the column to the end: remove,
						// then add.
						if ( colIdx >= band.GroupingSettings.GroupedColumns.Count )
						{
							band.GroupingSettings.GroupedColumns.Remove( column );
							band.GroupingSettings.GroupedColumns.Add( column );
						}
						else
						{
							// The column at the target slot is captured before removal, because
							// removing shifts indexes. Example: [A,B,C], moving A to 2: the
							// captured column is C, removal leaves [B,C], IndexOf(C) is 1, and the
							// result is [B,A,C]. Moving C to 0: the captured column is A, giving
							// [C,A,B].
							GroupedColumn currentPosColumn = band.GroupingSettings.GroupedColumns[colIdx];
							band.GroupingSettings.GroupedColumns.Remove( column );

							// Find the position to move it into.
							if ( currentPosColumn != column )
								colIdx = band.GroupingSettings.GroupedColumns.IndexOf( currentPosColumn );

							// When the captured column is the moved column itself, colIdx is left
							// as is and the column goes back to the same index.
							band.GroupingSettings.GroupedColumns.Insert(colIdx, column );
						}

						this.ResetGridViewForGrouping( whdg );
						whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Move );

						return new WHDG_CallBackAction( 2, band.BandIndexAddress );
					}
				}
			}
			else if ( type == "addGrpColRng" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				// Each element is expected to be a dictionary with colKey and an optional sortDir.
				object[] colInfo = actionInfo["colInfo"] as object[];

				if ( band != null && colInfo != null )
				{
					GroupedColumn[] cols = new GroupedColumn[colInfo.Length];

					for ( int i = 0; i < colInfo.Length; i++ )
					{
						Dictionary<string, object> o = colInfo[i] as Dictionary<string, object>;
						string colKey = o["colKey"] as string;
						GroupedColumn column = new GroupedColumn( colKey );

						// Apply the SortDirection if given.
						if ( o.ContainsKey("sortDir") && o["sortDir"] != null )
						{
							column.SortDirection = ( GroupingSortDirection ) o["sortDir"];
						}

						cols[i] = column;
					}

					// One changing call covers the whole range, so either every column is added or
					// none is. As with range removal, null is returned.
					if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.Group, cols ) )
					{
						// Add Range
						for ( int i = 0; i < cols.Length; i++ )
						{
							band.GroupingSettings.GroupedColumns.Add( cols[i] );
						}

						this.ResetGridViewForGrouping( whdg );
						whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.Group );
					}
				}
			}
			else if ( type == "chngGrpColSortDir" )
			{
				// Get the Band in question
				IBand band = this.GetBandFromStringAddress( whdg, actionInfo["bandAdr"] as string );

				if ( band != null )
				{
					string colKey = actionInfo["colKey"] as string;
					// Unlike add and insert, sortDir is required here and is unboxed before the
					// column lookup.
					GroupingSortDirection sortDir = ( GroupingSortDirection ) actionInfo["sortDir"];

					GroupedColumn column = band.GroupingSettings.GroupedColumns[colKey];

					if ( column != null )
					{
						if ( !whdg.OnGroupedColumnsChanging( band, GroupByChangeAction.ChangeSortDirection, new GroupedColumn[] { column } ) )
						{
							// Set the sortDirection 
							column.SortDirection =  sortDir;

							this.ResetGridViewForGrouping( whdg );
							whdg.OnGroupedColumnsChanged( band, GroupByChangeAction.ChangeSortDirection );

							return new WHDG_CallBackAction( 3, band.BandIndexAddress );
						}
					}
				}
			}

			// Reached for unknown action names, addresses that resolve to null, missing columns,
			// cancelled changes, fireEvnt false, and both range actions.
			return null;
		}

		#region loadviewstate/saveviewstate methods
		/// <summary>
		/// Saves Items and Range State
		/// </summary>
		/// <returns></returns>
		protected override object SaveViewState()
		{
			// Four fixed slots: [0] base state, [1] grouped columns, [2] remove button, [3] column
			// settings. A slot is null when its sub-object was never created, so saving does not
			// create it. LoadViewState reads the same positions.
			return new System.Collections.ArrayList()
			{
				base.SaveViewState(),
				this._groupedColumns != null ? ((IStateManager)this.GroupedColumns).SaveViewState() : null,
				this._removeButton != null ? ((IStateManager)this.RemoveButton).SaveViewState() : null,
				this._settings != null ? ((IStateManager)(( IColumnSettings)this).ColumnSettings).SaveViewState() : null             
			};
		}

		/// <summary>
		/// Loads Items and Range State
		/// </summary>
		/// <param name="state"></param>
		protected override void LoadViewState(object state)
		{
            // The state must be the four-element list written by SaveViewState; any other shape
            // fails the cast or the indexing.
            System.Collections.ArrayList vsInfo = (System.Collections.ArrayList)state;

			// Reading through the getters creates the collections when state exists for them. They
			// are loaded before the base state.
			if ( vsInfo[ 1 ] != null )
			{
				((IStateManager)this.GroupedColumns).LoadViewState(vsInfo[1] );
			}

			if ( vsInfo[ 3 ] != null )
			{
				((IStateManager)(( IColumnSettings)this).ColumnSettings).LoadViewState( vsInfo[ 3 ] );
			}
			
			// Base state (the simple P-keyed values) is restored before the remove button. The
			// button is created only if slot 2 holds state, and creation goes through
			// InitializeRemoveButton's copy rules.
			base.LoadViewState(vsInfo[0]);

			if ( vsInfo[ 2 ] != null )
			{
				((IStateManager)this.RemoveButton).LoadViewState( vsInfo[ 2 ] );
			}
		}

		/// <summary>
		/// Tell all the sub objects to track viewstate.
		/// </summary>
		protected override void TrackViewState()
		{
			// Base tracking runs first so IsTrackingViewState is true when it is checked. It is
			// then passed on to sub-objects that already exist; GroupedColumns and ColumnSettings
			// start tracking in their own getters if created later.
			base.TrackViewState();

			if ( ((IStateManager)this).IsTrackingViewState )
			{
				if ( this._groupedColumns != null )
				{
					((IStateManager)this._groupedColumns).TrackViewState();
				}

				if ( this._removeButton != null )
				{
					((IStateManager)this._removeButton).TrackViewState();
				}

				if ( this._settings != null )
				{
					((IStateManager)this._settings).TrackViewState();
				}
			}
		}

		#endregion // loadviewstate/saveviewstate methods

		#region ClientState
		/// <summary>
		/// Writes resolved values, so the client receives inherited settings rather than this
		/// level's raw ones. The grouped column label class is sent three times, each combined with
		/// a different style role by ResolveCssClass.
		/// </summary>
		protected override void SaveClientProperties()
		{
			this.WriteClientOnlyProperty( "csEnbl", this.EnableColumnGroupingResolved );
			this.WriteClientOnlyProperty( "gsTopDrgCss", this.ResolveCssClass( this.TopDragIndicatorCssClassResolved, 17 ) );
			this.WriteClientOnlyProperty( "gsMddlDrgCss", this.ResolveCssClass( this.MiddleDragIndicatorCssClassResolved, 18 ) );
			this.WriteClientOnlyProperty( "gsBtmDrgCss", this.ResolveCssClass( this.BottomDragIndicatorCssClassResolved, 19 ) );
			this.WriteClientOnlyProperty( "gsDrgMarkCss", this.DragMarkupCssClassResolved );
			this.WriteClientOnlyProperty( "gsShowRemvBtn", this.ShowRemoveButtonResolved );
			this.WriteClientOnlyProperty( "rghtEdgeCss", this.ResolveCssClass( this.GroupedColumnLabelCssClassResolved, 14 ) );
			this.WriteClientOnlyProperty( "midCss", this.ResolveCssClass( this.GroupedColumnLabelCssClassResolved, 12 ) );
			this.WriteClientOnlyProperty( "lftEdgeCss", this.ResolveCssClass( this.GroupedColumnLabelCssClassResolved, 20 ) );
			
			base.SaveClientProperties();
		}		

		/// <summary>
		/// GroupedColumns goes first and ColumnSettings second. LoadClientCollections and
		/// LoadClientCollectionsTransactionList read collections[0] and collections[1] in that same
		/// order.
		/// </summary>
		protected override void SaveClientCollections( ArrayList collectionList )
		{
			base.SaveClientCollections( collectionList );

			collectionList.Add( this.GroupedColumns );
			collectionList.Add( this.ColumnSettings );
		}

		/// <summary>
		/// The remove button is appended after the base objects, which fixes its slot for
		/// LoadClientObjects. Reading RemoveButton here creates it if needed.
		/// </summary>
		protected override void SaveClientObjects( ArrayList propertyObjectList )
		{
			base.SaveClientObjects( propertyObjectList );
			propertyObjectList.Add( this.RemoveButton );
		}

		/// <summary>
		/// The base call returns how many slots it consumed. The button's state sits at that slot,
		/// and index + 1 is returned so any further loader starts after it.
		/// </summary>
		protected override int LoadClientObjects( object[] objects )
		{
			int index = base.LoadClientObjects( objects );

			((IClientState)this.RemoveButton).LoadClientState( objects[index] as object[] );

			return index + 1;
		}

		/// <summary>
		/// Nothing is loaded when no collections were sent. Otherwise the first dictionary is keyed
		/// by grouped-column index and the second by column key.
		/// </summary>
		protected override void LoadClientCollections( object[] collections )
		{
			if ( collections.Length > 0 )
			{
				Dictionary<string, object> collectionDetails = collections[0] as Dictionary<string, object>;
				int intValue;
				GroupedColumn column;
				foreach (KeyValuePair<string, object> index in collectionDetails)
				{
					// Keys that do not parse as integers are skipped.
					if ( int.TryParse( ( string ) index.Key, out intValue ) )
					{
						// An index inside the collection updates the existing column. Any other
						// index appends a new one, so with 2 columns, key "5" fills a column added
						// at index 2, not 5.
						column = intValue > -1 && intValue < this.GroupedColumns.Count ? (GroupedColumn)this.GroupedColumns[intValue] : null;

						if ( column == null )
						{
							column = new GroupedColumn();
							this.GroupedColumns.Add( column );
						}

						if ( column != null )
							(( IClientState ) column ).LoadClientProperties( index.Value as object[] );
					}
				}

				// Column settings are matched by column key. A missing setting is created with
				// that key and added before its properties are loaded.
				collectionDetails = collections[1] as Dictionary<string, object>;

				ColumnGroupingSetting setting;
				foreach (KeyValuePair<string, object> index in collectionDetails)
				{
					setting = this.ColumnSettings[index.Key];
					if ( setting == null )
					{
						setting = new ColumnGroupingSetting();
						setting.ColumnKey = index.Key;
						this.ColumnSettings.Add( setting );
					}

					if ( setting != null )
						((IClientState)setting).LoadClientProperties( index.Value as object[] );
				}
			}
		}

		/// <summary>
		/// Transaction entries are object arrays whose element 0 is the column key.
		/// </summary>
		protected override void LoadClientCollectionsTransactionList( object[] collections )
		{
			base.LoadClientCollectionsTransactionList( collections );

			// Load either Collection of GroupedColumns
			Dictionary<string, object> collectionData = collections[0] as Dictionary<string, object>;
			if ( collectionData != null && collectionData.Count > 0 )
			{
				object[] collectionItemData;
				GroupedColumn column;
				foreach ( KeyValuePair<string, object> index in collectionData )
				{
					collectionItemData = ( object[] ) index.Value;
					// For grouped columns, only presence is ensured: a key not already in the
					// collection gets a new GroupedColumn added, and no other item data is
					// applied.
					column = this.GroupedColumns[collectionItemData[0] as string];

					if ( column == null )
					{
						column = new GroupedColumn( (string)collectionItemData[0] );
						this.GroupedColumns.Add( column );
					}
				}
			}

			// Load either Collection of ColumnSettings
			collectionData = collections[1] as Dictionary<string, object>;
			if ( collectionData != null && collectionData.Count > 0 )
			{
				object[] collectionItemData;
				ColumnGroupingSetting setting;
				foreach ( KeyValuePair<string, object> index in collectionData )
				{
					collectionItemData = ( object[] ) index.Value;
					// For column settings, element 1 is a property position and element 2 its
					// value, applied through LoadPositionalProperty after the setting is found or
					// created by key.
					setting = this.ColumnSettings[(string)collectionItemData[0]];

					if ( setting == null )
					{
						setting = new ColumnGroupingSetting();
						setting.ColumnKey = (string) collectionItemData[0];
						this.ColumnSettings.Add( setting );
					}

					if ( setting != null )
						((IClientState)setting).LoadPositionalProperty( (int)collectionItemData[1], collectionItemData[2] );
				}
			}
		}

		#region ResolveCssClass
		/// <summary>
		/// Finds the grid the same way InitializeRemoveButton does, so _band must be the grid or a
		/// Band. It takes the style class string for the role from the grid's StyleBot and appends
		/// the property class after a space when one is set. Example: a role class "x" and a
		/// property class "mine" give "x mine"; an empty property class gives "x".
		/// </summary>
		private string ResolveCssClass( string propertyClass, int role )
		{
			WebHierarchicalDataGrid whdg = null;
			if (this._band is WebHierarchicalDataGrid )
				whdg = (WebHierarchicalDataGrid)this._band;
			else
				whdg = ((Band)this._band).Owner;

			Infragistics.Web.UI.Framework.AppStyling.StyleBot groupingStyleBot = whdg.RunBot.StyleBot;
			string styleClass = groupingStyleBot.GetStyleClassString( role );

			if ( propertyClass != null && propertyClass.Length > 0 )
				styleClass = styleClass + " " + propertyClass; 

			return styleClass;
		}
		#endregion // ResolveCssClass

		#endregion // ClientState

	}
}
