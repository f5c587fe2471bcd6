/*
 * Adds twelve container-grid client event handler names to the base grid's set:
 * populating/populated, row and grouped-row expand/collapse pairs, and grouped-column changes.
 * Each string property stores and reads its handler name through the base GetProperty/SetProperty,
 * keyed by an integer ID constant. The constructor appends _namesLocal to the base names, so the
 * ID constants, the order of _namesLocal and NumberOfPropertiesLocal must stay in step.
 * PostBackAction is asked per event index what round trip a client event needs, and it changes the
 * answer only for Populating, using settings read from the owning grid's MainGrid.
 */
namespace Infragistics.Web.UI.GridControls
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Web.UI;

	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.Design;
	using Infragistics.Web.UI.Framework.ListControls;
	using Infragistics.Web.UI.GridControls;

	/// <summary>
	/// Client event handler names for container grids, added after the event names of the base
	/// grid.
	/// </summary>
	public class ContainerGridClientEvents : GridClientEvents
	{
		#region Constructors and Destructor
		/// <summary>
		/// The owner is handed to the base and read back later through Owner, where PostBackAction
		/// casts it to ContainerGrid. trackViewState is passed on unchanged. AddNames runs in the
		/// constructor, so IDs 18 to 29 have a matching name for any property access made after
		/// construction.
		/// </summary>
		public ContainerGridClientEvents(ContainerGrid owner, bool trackViewState)
			: base( owner, trackViewState )
        {
            // The local names must be in the same order as the ID constants, starting at index 18.
            this.AddNames( ContainerGridClientEvents._namesLocal );
		}

		#endregion // Constructors and Destructor

		#region Properties

		#region Public

		#region Populating

		/// <see cref="ContainerGrid.Populating" />
		/// <see cref="ContainerGrid.EnableAjax"/>
		/// <see cref="ContainerGrid.InitialDataBindDepth"/>
		/// <see cref="ContainerGrid.DataSource"/>
		/// <see cref="IDataBoundControl.DataMember"/>
		[LocalizedDescription( "LD_CV_WHDGEventsPopulating" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
        [Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs" })]
		public string Populating
		{
			// Reads the handler name stored under PopulatingID. The attributes mark "" as the
			// designer default for this and every other handler property here.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.PopulatingID );
			}
			// A handler set here receives CancelContainerGridRowEventArgs, per the
			// ClientSideEventArguments attribute, so the handler is given cancelable arguments.
			set
			{
				this.SetProperty( ContainerGridClientEvents.PopulatingID, value );
			}
		}

        /// <summary>
        /// Populating needs a round trip to load child rows on demand, as long as
        /// InitialDataBindDepth is not negative; the trip is async when AJAX is enabled and a full
        /// postback when it is not.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // The constructor takes only a ContainerGrid owner and passes it to the base, which is
            // why this cast is expected to hold.
            ContainerGrid control = (ContainerGrid)this.Owner;
            // MainGrid may be null, and the condition below tests for that before it reads
            // InitialDataBindDepth or EnableAjax.
            WebHierarchicalDataGrid mainGrid = control.MainGrid;
            // With no main grid, or a negative depth, the base postback rule is used.
            if(indexOfClientEventName == ContainerGridClientEvents.PopulatingID && mainGrid != null && mainGrid.InitialDataBindDepth >= 0 )
            {
                // Example: with InitialDataBindDepth 0 and EnableAjax true, Populating gets Async.
                // With the same depth and EnableAjax false, it gets On, a full postback.
                if(mainGrid.EnableAjax)
                    return AutoPostBackFlag.Async;
                else
                    return AutoPostBackFlag.On;
            }

            // Every index other than PopulatingID comes here, including the other eleven local
            // events. Populating also comes here when the main grid is missing or its depth is
            // negative.
            return base.PostBackAction(indexOfClientEventName);
        }
		#endregion Populating

		#region Populated

		/// <see cref="ContainerGrid.Populated" />
		/// <see cref="ContainerGrid.EnableAjax"/>
		/// <see cref="ContainerGrid.InitialDataBindDepth"/>
		/// <see cref="ContainerGrid.DataSource"/>
		/// <see cref="IDataBoundControl.DataMember"/>
		[LocalizedDescription( "LD_CV_WHDGEventsPopulated" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "row", "Infragistics.Web.UI.ContainerGridRow" })]
		public string Populated
		{
			// Reads the handler stored under PopulatedID. Unlike the other events, its handler's
			// second argument is the ContainerGridRow itself, not an event-args object.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.PopulatedID );
			}
			// PostBackAction adds no special case for this index, so Populated uses the base
			// postback rule.
			set
			{
				this.SetProperty( ContainerGridClientEvents.PopulatedID, value );
			}
		}
		#endregion // Populated

		#region RowExpanding

		/// <see cref="ContainerGrid.RowExpanding" />

		[LocalizedDescription( "LD_CV_WHDGEventsRowExpanding" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs" })]
		public string RowExpanding
		{
			// Reads the handler stored under RowExpandingID. This is the before-expand event, and
			// its handler gets CancelContainerGridRowEventArgs.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.RowExpandingID );
			}
			// Writing here changes only the name stored under RowExpandingID. The matching
			// after-event, RowExpanded, has its own slot under ID 21.
			set
			{
				this.SetProperty( ContainerGridClientEvents.RowExpandingID, value );
			}
		}
		#endregion // RowExpanding

		#region RowExpanded

		/// <see cref="ContainerGrid.RowExpanded" />
		[LocalizedDescription( "LD_CV_WHDGEventsRowExpanded" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.ContainerGridRowEventArgs" })]
		public string RowExpanded
		{
			// Reads the handler stored under RowExpandedID. This after-event gets plain
			// ContainerGridRowEventArgs, unlike the cancelable arguments RowExpanding gets.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.RowExpandedID );
			}
			// Stored under RowExpandedID, which must stay at position 3 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.RowExpandedID, value );
			}
		}
		#endregion // RowExpanded

		#region RowCollapsing

		/// <see cref="ContainerGrid.RowCollapsing" />

		[LocalizedDescription( "LD_CV_WHDGEventsRowCollapsing" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs" })]
		public string RowCollapsing
		{
			// Reads the handler stored under RowCollapsingID. Its arguments are
			// CancelContainerGridRowEventArgs, the same type RowExpanding uses.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.RowCollapsingID );
			}
			// Stored under RowCollapsingID, position 4 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.RowCollapsingID, value );
			}
		}
		#endregion // RowCollapsing

		#region RowCollapsed

		/// <see cref="ContainerGrid.RowCollapsed" />
		[LocalizedDescription( "LD_CV_WHDGEventsRowCollapsed" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.ContainerGridRowEventArgs" })]
		public string RowCollapsed
		{
			// Reads the handler stored under RowCollapsedID. It is paired with RowCollapsing and
			// gets the non-cancelable ContainerGridRowEventArgs.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.RowCollapsedID );
			}
			// Stored under RowCollapsedID, position 5 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.RowCollapsedID, value );
			}
		}
		#endregion // RowCollapsed


		#region GroupedRowExpanding

		/// <see cref="ContainerGrid.GroupedRowExpanding" />
		[LocalizedDescription( "LD_CV_WHDGEventsGroupedRowExpanding" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedRowEventArgs" })]
		public string GroupedRowExpanding
		{
			// Reads the handler stored under GroupedRowExpandingID. Grouped-row events use the
			// grouped-row argument types, here CancelGroupedRowEventArgs, not the container-row
			// ones.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedRowExpandingID );
			}
			// Stored under GroupedRowExpandingID, position 6 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedRowExpandingID, value );
			}
		}
		#endregion // GroupedRowExpanding

		#region GroupedRowExpanded

		/// <see cref="ContainerGrid.GroupedRowExpanded" />
		[LocalizedDescription( "LD_CV_WHDGEventsGroupedRowExpanded" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedRowEventArgs" })]
		public string GroupedRowExpanded
		{
			// Reads the handler stored under GroupedRowExpandedID. Its arguments are
			// GroupedRowEventArgs, the non-cancelable partner of GroupedRowExpanding.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedRowExpandedID );
			}
			// Stored under GroupedRowExpandedID, position 7 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedRowExpandedID, value );
			}
		}
		#endregion // GroupedRowExpanded

		#region GroupedRowCollapsing

		/// <see cref="ContainerGrid.GroupedRowCollapsing" />

		[LocalizedDescription( "LD_CV_WHDGEventsGroupedRowCollapsing" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedRowEventArgs" })]
		public string GroupedRowCollapsing
		{
			// Reads the handler stored under GroupedRowCollapsingID. Its arguments are
			// CancelGroupedRowEventArgs.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedRowCollapsingID );
			}
			// Stored under GroupedRowCollapsingID, position 8 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedRowCollapsingID, value );
			}
		}
		#endregion // GroupedRowCollapsing

		#region GroupedRowCollapsed

		/// <see cref="ContainerGrid.GroupedRowCollapsed" />
		[LocalizedDescription( "LD_CV_WHDGEventsGroupedRowCollapsed" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedRowEventArgs" })]
		public string GroupedRowCollapsed
		{
			// Reads the handler stored under GroupedRowCollapsedID. Its arguments are
			// GroupedRowEventArgs.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedRowCollapsedID );
			}
			// Stored under GroupedRowCollapsedID, position 9 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedRowCollapsedID, value );
			}
		}
		#endregion // GroupedRowCollapsed

		#region GroupedColumnsChanging

		/// <see cref="ContainerGrid.GroupedColumnsChanging" />
		/// <see cref="ContainerGrid.GroupedColumnsChanged" />
		/// <see cref="ContainerGrid.EnableColumnGrouping" />
		/// <see cref="GroupedColumnsEventArgs" />

		[LocalizedDescription( "LD_CV_WHDGEventsGroupedColumnsChanging" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedColumnsEventArgs" })]
		public string GroupedColumnsChanging
		{
			// Reads the handler stored under GroupedColumnsChangingID. Its arguments are
			// CancelGroupedColumnsEventArgs, the cancelable partner of GroupedColumnsChanged.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedColumnsChangingID );
			}
			// Stored under GroupedColumnsChangingID, position 10 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedColumnsChangingID, value );
			}
		}
		#endregion // GroupedColumnsChanging

		#region GroupedColumnsChanged
		/// <see cref="ContainerGrid.GroupedColumnsChanging" />
		/// <see cref="ContainerGrid.GroupedColumnsChanged" />
		/// <see cref="ContainerGrid.EnableColumnGrouping" />
		/// <see cref="GroupedColumnsEventArgs" />
		[LocalizedDescription( "LD_CV_WHDGEventsGroupedColumnsChanged" )]
        [DefaultValue( "" )]
		[NotifyParentProperty( true )]
		[EditorAttribute( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[SwitchToDesignView( true )]
		[Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedColumnsEventArgs" })]
		public string GroupedColumnsChanged
		{
			// Reads the handler stored under GroupedColumnsChangedID. Its arguments are
			// GroupedColumnsEventArgs.
			get
			{
				return this.GetProperty( ContainerGridClientEvents.GroupedColumnsChangedID );
			}
			// Stored under GroupedColumnsChangedID, the last slot: position 11 in _namesLocal.
			set
			{
				this.SetProperty( ContainerGridClientEvents.GroupedColumnsChangedID, value );
			}
		}
		#endregion // GroupedColumnsChanged

		#endregion // Public


		#endregion // Properties

		#region Const

		/// <summary>
		/// These IDs index into the names array that combines the base names with _namesLocal. Here
		/// 18 means the base class defines 18 events, and each ID must match its name's position in
		/// _namesLocal.
		/// </summary>
		private const Int32 PopulatingID = 18;
		/// <summary>
		/// The IDs rise by one with no gaps, in the order of _namesLocal. Example: PopulatedID 19
		/// minus 18 gives index 1, which holds "Populated".
		/// </summary>
		private const Int32 PopulatedID = 19;
		private const Int32 RowExpandingID = 20;
		/// <summary>
		/// The row events come in before/after pairs: Expanding at 20 is followed by Expanded at
		/// 21, and the same holds for the grouped pairs that follow.
		/// </summary>
		private const Int32 RowExpandedID = 21;
		private const Int32 RowCollapsingID = 22;
		private const Int32 RowCollapsedID = 23;
		private const Int32 GroupedRowExpandingID = 24;
		private const Int32 GroupedRowExpandedID = 25;
		private const Int32 GroupedRowCollapsingID = 26;
		private const Int32 GroupedRowCollapsedID = 27;
		private const Int32 GroupedColumnsChangingID = 28;
		/// <summary>
		/// This is the highest local ID. 29 minus 18 is 11, the last index of the twelve names.
		/// </summary>
		private const Int32 GroupedColumnsChangedID = 29;

		/// <summary>
		/// Equal to the length of _namesLocal. If an event is added, change this count, the IDs and
		/// the names array together.
		/// </summary>
		private const Int32 NumberOfPropertiesLocal = 12;  // CHANGE THE VALUE TO BE THE SAME AS THE NUMBER OF THE LOCAL CONST !!!!!!!!!!!
		/// <summary>
		/// Being protected, derived classes can read it. It adds the base count to the 12 local
		/// names, so with the base count of 18 that the ID numbering assumes, it comes to 30, one
		/// past GroupedColumnsChangedID.
		/// </summary>
		protected const Int32 NumberOfProperties = GridClientEvents.NumberOfProperties + NumberOfPropertiesLocal;

		#endregion // Const

		#region Static

		/// <summary>
		/// The position of each name here, plus 18, must equal its ID constant.
		/// </summary>
		static private String[] _namesLocal = new String[] {
            "Populating",
			"Populated",
			"RowExpanding",
			"RowExpanded",
			"RowCollapsing",
			"RowCollapsed",
			"GroupedRowExpanding",
			"GroupedRowExpanded",
			"GroupedRowCollapsing",
			"GroupedRowCollapsed",
			"GroupedColumnsChanging",
			"GroupedColumnsChanged",
		};

		#endregion // Static
	}
}
