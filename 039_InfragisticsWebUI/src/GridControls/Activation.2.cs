using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{

	/// <summary>
	/// Manages the active cell and the active grouped row of the grid.
	/// </summary>
	[LocalizedDescription("BHVRD_Activation")]
	[LocalizedDisplayName("BHVR_Activation")]
	[BandLevelSupport(false)]
	
	public class Activation :
		GridBehavior,
		IActivationBehavior,
		IBehaviorInterface,
		IHierarchicalBehavior,
		ISupportPersistence
	{
		internal const string BehaviorName = "Activation";

		#region Members
		private object[] _activeGroupedRowIndecies;
		internal const string 				ACTIVECELLCSSCLASS 						= "P0";
		internal const string 				ACTIVECOLUMNCSSCLASS 					= "P1";
		internal const string 				ACTIVEROWCSSCLASS 						= "P2";
		internal const string 				ACTIVEROWSELECTORIMAGECSSCLASS 			= "P3";
		internal const string 				ACTIVEROWSELECTORCSSCLASS 				= "P4";

		private ItemIDPair _activeCellIDPair;

        private RoleInfo[] _roleInfos = new RoleInfo[5]
        {
            new RoleInfo("ActiveCell", -1, String.Format("TBODY>TR>TD.{0}ActiveCell", "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder), 400),
            new RoleInfo("ActiveRow", -1, null, 400),
            new RoleInfo("ActiveColumn", -1, null, 400),
            new RoleInfo("ActiveRowSelectorImage", -1, null, 400),
            new RoleInfo("ActiveRowSelector", -1, null, 400)
        };

		#endregion // Members

		#region Handlers
		private GridBehaviorEvents.RenderingContentHandler _gridPreRender;
		private GridHierarchicalBehaviorEvents.RowCollapsingHandler _rowCollapsing;
		private GridHierarchicalBehaviorEvents.GroupedColumnsChangingHandler _groupedColumnsChanging;
		private GridBehaviorEvents.ColumnHiddenHandler _columnHidden;
        #endregion // Handlers
        #region Overrides

		/// <summary>
		/// Raised when the behavior object is loaded in the ControlRunBot.
		/// </summary>
		protected override void OnLoad()
		{
			// On IE6 the selector uses the descendant combinator and a role name suffixed with
			// "IE6"; elsewhere it uses the child combinator.
			string browser = Grid.RunBot.UserAgent.IsIE6 ? "IE6" : string.Empty;
			string childComb = Grid.RunBot.UserAgent.IsIE6 ? " " : ">";

			const string TEMPLATE = "TBODY{2}TR{2}TD.{0}ActiveCell{1}";
			// OnLoad appends the suffix to the role name each time it runs, so a second run on IE6
			// makes the name end in "IE6IE6".
			_roleInfos[0].RoleName = _roleInfos[0].RoleName + browser;
            _roleInfos[0].Selector = String.Format(TEMPLATE, "igg_" + Infragistics.Web.UI.Framework.AppStyling.StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, browser, childComb);

			// Unsubscribe any handler from an earlier load before attaching a new one, so the
			// handler never runs twice.
			if (_gridPreRender != null)
			{
				Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
			}
			Grid.BehaviorEvents.RenderingContent += _gridPreRender = new GridBehaviorEvents.RenderingContentHandler(this.BehaviorEvents_PreRender);

			if (_columnHidden != null)
			{
				Grid.BehaviorEvents.ColumnHidden -= _columnHidden;
			}
			Grid.BehaviorEvents.ColumnHidden += _columnHidden = new GridBehaviorEvents.ColumnHiddenHandler(this.BehaviorEvents_ColumnHidden);
            
            // Exact type test: collapse and grouping are raised only on the main grid, so child
            // grids subscribe there. The null checks keep repeated loads from subscribing twice.
            if (Grid.GetType() == typeof(ContainerGrid))
			{
				if (_rowCollapsing == null)
				{
					_rowCollapsing = new GridHierarchicalBehaviorEvents.RowCollapsingHandler(BehaviorEvents_RowCollapsing);
					// In case we are in a hierarchical grid we need to get the MainGrid and hook into it.
					// This is because the expand/collapse happens only in the MainGrid.
					((ContainerGrid)Grid).MainGrid.BehaviorEvents.RowCollapsing += _rowCollapsing;
				}

				if (_groupedColumnsChanging == null)
				{
					_groupedColumnsChanging = new GridHierarchicalBehaviorEvents.GroupedColumnsChangingHandler(BehaviorEvents_GroupedColumnsChanging);
					// In case we are in a hierarchical grid we need to get the MainGrid and hook into it.
					// This is because the grouping happens only in the MainGrid.
					((ContainerGrid)Grid).MainGrid.BehaviorEvents.GroupedColumnsChanging += _groupedColumnsChanging;
				}
			}
            
		}

        /// <summary>
        /// Handles the ColumnHidden event of the BehaviorEvents control in order to update the ActiveCell, if necessary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void BehaviorEvents_ColumnHidden(object sender, ColumnEventArgs e)
		{
            // If the ActiveCell is in a column being hidden change the 
            // ActiveCell to the nearest visible column
			if (ActiveCell != null && ActiveCell.Column == e.Column)
			{
				// Search left first for the nearest visible column; the loop leaves newColumnIndex
				// at -1 when none exists.
				int newColumnIndex = e.Column.Index;
				while(newColumnIndex >= 0)
				{
					newColumnIndex--;
					if (newColumnIndex >= 0 && !Grid.Fields[newColumnIndex].Hidden)
						break;
				}
				// Only when nothing visible lies to the left, search right; it ends at
				// Fields.Count when none exists, and the range check below then leaves the active
				// cell unchanged.
				if (newColumnIndex == -1)
				{
					newColumnIndex = e.Column.Index;
					while(newColumnIndex < Grid.Fields.Count)
					{
						newColumnIndex++;
						if (newColumnIndex < Grid.Fields.Count && !Grid.Fields[newColumnIndex].Hidden)
							break;
					}
				}
				if (newColumnIndex >= 0 && newColumnIndex < Grid.Fields.Count)
				{
					ActiveCell = ActiveCell.Row.Items[newColumnIndex];
				}				
			}
		}

        /// <summary>
        /// Handles the GroupedColumnsChanging event of the BehaviorEvents control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void BehaviorEvents_GroupedColumnsChanging(object sender, GridHierarchicalBehaviorEvents.GroupedColumnsChangingInternalEventArgs e)
		{
			// In case we are on a GridView that is not the main one, we will reset the ActiveGroupedRow,
			// because the active grouped row needs to be checked and adjusted in the new grouping structure.			
			if (((ContainerGrid)Grid).Band == e.Band)
			{
				if (_activeGroupedRowIndecies != null)
					ActiveGroupedRow = null;
			}
		}

		/// <summary>
		/// Handles the RowCollapsing event of the BehaviorEvents control in the MainGrid of the grid.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks>
		/// In case the row that is being collapsing contains the active cell, 
		/// set it to be the Active cell instead.
		/// </remarks>
		private void BehaviorEvents_RowCollapsing(object sender, GridHierarchicalBehaviorEvents.RowCollapsingEventArgs e)
		{
			// Row region
			if (e.Row != null)
			{
				if (ActiveCell != null)
				{
					ContainerGridRecord containerRow = ActiveCell.Record as ContainerGridRecord;
					WebHierarchicalDataGrid senderGrid = sender as WebHierarchicalDataGrid;
					// Walk up from the active cell's record through parent container rows until
					// reaching the band of the grid that raised the event; if the collapsing row
					// is an ancestor, the active cell would be hidden.
					while (containerRow != null && containerRow.OwnerControl.Band != senderGrid)
					{
						containerRow = containerRow.OwnerControl.ParentRow;
						if (containerRow == e.Row)
						{
							// Clear first, then activate the first visible cell of the collapsing
							// row in that row's own grid, so activation moves up to the row that
							// stays visible.
							ActiveCell = null;
							int columnIndex = e.Row.OwnerControl.Fields.GetFirstVisibleColumn().Index;
							e.Row.OwnerControl.Behaviors.Activation.ActiveCell = e.Row.Items[columnIndex];
							return;
						}					
					}
				}
				else if(ActiveGroupedRow != null)
				{
					// A grouped row is located in the hierarchy through its first data row; the
					// enumerator is reset because it may have been left mid-way by earlier use.
					GroupRecordEnumerator groupRowEnumerator = ActiveGroupedRow.Rows;
					if (groupRowEnumerator != null)
						groupRowEnumerator.Reset();
					if (groupRowEnumerator != null && groupRowEnumerator.MoveNext())
					{
						ContainerGridRecord containerRow = (ContainerGridRecord)groupRowEnumerator.Current;
						WebHierarchicalDataGrid senderGrid = sender as WebHierarchicalDataGrid;
						while (containerRow != null && containerRow.OwnerControl.Band != senderGrid)
						{
							containerRow = containerRow.OwnerControl.ParentRow;
							if (containerRow == e.Row)
							{
								ActiveGroupedRow = null;
								int columnIndex = e.Row.OwnerControl.Fields.GetFirstVisibleColumn().Index;
								e.Row.OwnerControl.Behaviors.Activation.ActiveCell = e.Row.Items[columnIndex];
								return;
							}					
						}
					}
				}
			}

			// GroupedRow region
			else 
			{
				if (ActiveCell != null)
				{
					ContainerGridRecord containerRow = ActiveCell.Record as ContainerGridRecord;
					ContainerGrid collapsingGroupGridOwner = e.GroupedRow.OwnerCollection.Owner;
					// For a collapsing grouped row, check each level of the active cell's
					// ancestry; a record in the grouped row's grid whose index falls within
					// StartRowIndex..EndRowIndex is hidden by the collapse.
					while (containerRow != null)
					{
						if (containerRow.OwnerControl == collapsingGroupGridOwner)
						{
							int containerRowIndex = containerRow.Index;
							if (e.GroupedRow.StartRowIndex <= containerRowIndex && containerRowIndex <= e.GroupedRow.EndRowIndex)
							{
								ActiveCell = null;
								// Activation moves to the collapsing grouped row, set on the
								// behavior of the grid that owns it, which may differ from this
								// one.
								e.GroupedRow.OwnerCollection.Owner.Behaviors.Activation.ActiveGroupedRow = e.GroupedRow;
								return;
							}
						}

						containerRow = containerRow.OwnerControl.ParentRow;
					}
				}
				else if (ActiveGroupedRow != null)
				{
					GroupedRecord activeGroupedRow = ActiveGroupedRow;
					GroupedRecord activeGroupedRowParentRow = activeGroupedRow.OwnerCollection.ParentRow;
					GroupedRecord lastParentGroup = activeGroupedRow;
					
					bool activeRowSet = false;
					// First check whether the collapsing group is an ancestor group of the active
					// grouped row within the same grid.
					while (activeGroupedRowParentRow != null)
					{
						if (activeGroupedRowParentRow == e.GroupedRow)
						{
							ActiveGroupedRow = null;
							e.GroupedRow.OwnerCollection.Owner.Behaviors.Activation.ActiveGroupedRow = e.GroupedRow;
							activeRowSet = true;
							break;
						}
						lastParentGroup = activeGroupedRowParentRow;
						activeGroupedRowParentRow = activeGroupedRowParentRow.OwnerCollection.ParentRow;
					}
					// Otherwise the collapsing group may sit in an ancestor grid; use the first
					// data row of the outermost group and test its ancestry by row index range, as
					// for the active cell.
					if (activeGroupedRowParentRow == null && !activeRowSet)
					{
						if (lastParentGroup != null)
						{
							GroupRecordEnumerator groupRowEnumerator = lastParentGroup.Rows;
							if (groupRowEnumerator != null)
								groupRowEnumerator.Reset();
							if (groupRowEnumerator != null && groupRowEnumerator.MoveNext())
							{
								ContainerGridRecord containerRow = (ContainerGridRecord)groupRowEnumerator.Current;
								while (containerRow != null)
								{
									if (containerRow.OwnerControl == e.GroupedRow.OwnerCollection.Owner)
									{
										int containerRowIndex = containerRow.Index;
										if (e.GroupedRow.StartRowIndex <= containerRowIndex && containerRowIndex <= e.GroupedRow.EndRowIndex)
										{
											ActiveGroupedRow = null;
											e.GroupedRow.OwnerCollection.Owner.Behaviors.Activation.ActiveGroupedRow = e.GroupedRow;
											return;
										}
									}

									containerRow = containerRow.OwnerControl.ParentRow;
								}												
							}
						}						
					}
				}
			}
		}

        /// <summary>
        /// Raised when the behavior is set to be disposed.
        /// </summary>
        protected override void OnUnload()
        {
			if (_gridPreRender != null)
			{
				Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
				_gridPreRender = null;
			}

			if (_columnHidden != null)
			{
				Grid.BehaviorEvents.ColumnHidden -= _columnHidden;
				_columnHidden = null;
			}

			// Grid is checked for null only here; the two unsubscriptions above already
			// dereference it.
			if (Grid != null && Grid.GetType() == typeof(ContainerGrid))
			{
				if (_rowCollapsing != null)
				{
					((ContainerGrid)Grid).MainGrid.BehaviorEvents.RowCollapsing -= _rowCollapsing;
					_rowCollapsing = null;
				}

				if (_groupedColumnsChanging != null)
				{
					((ContainerGrid)Grid).MainGrid.BehaviorEvents.GroupedColumnsChanging -= _groupedColumnsChanging;
					_groupedColumnsChanging = null;
				}
			}
        }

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
		/// Gets the RoleInfo roles count for this behavior.
		/// </summary>
		/// <returns></returns>
		protected override int GetRoleCount()
		{
			return _roleInfos.Length;
		}

        /// <summary>
        /// Get an instance of role for the style information at given index.
        /// </summary>
        /// <param name="index">zero based index</param>
        /// <returns></returns>
        protected override RoleInfo GetRoleInfo(int index)
        {
            if (index < 0 || index >= GetRoleCount()) return null;
            return _roleInfos[index];
        }
		#endregion // Overrides

        #region Properties

        /// <summary>
		/// Gets the count of properties on the client side.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Specifies the cell which should be initially selected/active when the page is loaded.
		/// </summary>
		[PersistenceIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridRecordItem ActiveCell
		{
			get
			{
				if (_activeCellIDPair == null)
					return null;

				return Grid.Rows.GetCellFromIDPair(_activeCellIDPair);
			}
			set
			{
				// Cells in hidden columns are ignored rather than activated.
				if (value != null && value.Column != null && value.Column.Hidden == true)
					return;
				
				if (value != null)
				{
					// In a hierarchical grid a cell under a collapsed row or grouped row cannot
					// become active; the assignment is silently dropped and the previous value
					// kept.
					if (this.Grid != null && this.Grid is ContainerGrid && this.IsCellHidden(value))
						return;
					
					_activeCellIDPair = value.IDPair;

					// Clearing the grouped row here relies on the ActiveGroupedRow setter not
					// touching the cell when given null, so the two setters do not recurse.
					if (ActiveGroupedRow != null)
						ActiveGroupedRow = null;
				}
				else
				{
					_activeCellIDPair = null;
				}
			}
		}

		/// <summary>
		/// Specifies the grouped row that should be initially selected/active when the page is loaded.
		/// </summary>
		[PersistenceIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GroupedRecord ActiveGroupedRow
		{
			get
			{
				if (_activeGroupedRowIndecies == null || !(Grid is ContainerGrid))
					return null;

				GroupedRecord groupedRow = null;
				GroupedRecord parentGroupedRow = null;
				// Grouped-row path is stored leaf first, so walk it from the end: the last entry
				// indexes the top-level GroupedRows and each earlier entry indexes the previous
				// level's ChildGroupRows. Example: {2, 0} resolves to
				// GroupedRows[0].ChildGroupRows[2].
				for(int i = _activeGroupedRowIndecies.Length-1; i >= 0; i--)
				{
					int index = (int)_activeGroupedRowIndecies[i];
					if (parentGroupedRow == null)
					{
						// An index past the current group count, as after regrouping or a stale
						// postback, yields null instead of throwing.
						if (index < ((ContainerGrid)Grid).GroupedRows.Count)
							groupedRow = ((ContainerGrid)Grid).GroupedRows[index];
						else
							return null;
					}
					else
					{
						if (index < parentGroupedRow.ChildGroupRows.Count)
							groupedRow = parentGroupedRow.ChildGroupRows[index];
						else
							return null;
					}
					parentGroupedRow = groupedRow;
				}
				return groupedRow;
			}
			set
			{
				if (value != null && value.OwnerCollection != null)
				{
					if (IsGroupedRowHidden(value))
						return;
					
					// Path length is the owner collection's Indent plus one, one entry per
					// grouping level; index 0 holds the row itself and later entries hold its
					// ancestors up to the top level.
					int indecies = value.OwnerCollection.Indent+1;
					object[] groupedRowIndecies = new object[indecies];
					GroupedRecord currentGroupedRow = value;
					for(int i = 0; i < indecies; i++)
					{
						groupedRowIndecies[i] = currentGroupedRow.Index;
						currentGroupedRow = currentGroupedRow.OwnerCollection.ParentRow;
					}
					// Stored as indices rather than the record so the value can round-trip to the
					// client and survive recreation of the grouped rows.
					_activeGroupedRowIndecies = groupedRowIndecies;

					// Active cell and active grouped row exclude each other; setting one clears
					// the other.
					if (ActiveCell != null)
						ActiveCell = null;					
				}
				else
				{
					_activeGroupedRowIndecies = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the temporal CSS class used to display Active cell. This class is applied only while the grid is displayed.
		/// </summary>
		[LocalizedDescription("LD_Act_ActiveCellCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ActiveCellCssClass
		{
			get
			{
				return GetValue(ACTIVECELLCSSCLASS, "");
			}
			set
			{
				SetValue(ACTIVECELLCSSCLASS, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the temporal CSS class used to display Active row's header button. This class is applied only while the grid is displayed.
		/// </summary>
		[LocalizedDescription("LD_Act_ActiveRowCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ActiveRowCssClass
		{
			get
			{
				return GetValue(ACTIVEROWCSSCLASS, "");
			}
			set
			{
				SetValue(ACTIVEROWCSSCLASS, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the temporal CSS class used to display Active column's header button. This class is applied only while the grid is displayed.
		/// </summary>
		[LocalizedDescription("LD_Act_ActiveColumnCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ActiveColumnCssClass
		{
			get
			{
				return GetValue(ACTIVECOLUMNCSSCLASS, "");
			}
			set
			{
				SetValue(ACTIVECOLUMNCSSCLASS, value);
			}
		}

        /// <summary>
        /// Gets or sets the name of the temporal CSS class used to display Active row's selector image. This class is applied only while the grid is displayed.
        /// </summary>
		[LocalizedDescription("LD_Act_ActiveRowSelectorImageCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ActiveRowSelectorImageCssClass
		{
			get
			{
				return GetValue(ACTIVEROWSELECTORIMAGECSSCLASS, "");
			}
			set
			{
				SetValue(ACTIVEROWSELECTORIMAGECSSCLASS, value);
			}
		}

        /// <summary>
        /// Gets or sets the name of the temporal CSS class used to display Active row's selector. This class is applied only while the grid is displayed.
        /// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_Act_ActiveRowSelectorCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ActiveRowSelectorCssClass
		{
			get
			{
				return GetValue(ACTIVEROWSELECTORCSSCLASS, "");
			}
			set
			{
				SetValue(ACTIVEROWSELECTORCSSCLASS, value);
			}
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Called when the grid is savibg the properties to the client html.
		/// </summary>
		protected override void SaveClientProperties()
		{
			WriteClientOnlyProperty("acc", ResolveCssClass(ActiveCellCssClass, 0));
			WriteClientOnlyProperty("arc", ResolveCssClass(ActiveRowCssClass, 1));
			WriteClientOnlyProperty("arsi", ResolveCssClass(ActiveRowSelectorImageCssClass, 3));
			WriteClientOnlyProperty("arsc", ResolveCssClass(ActiveRowSelectorCssClass, 4));
			WriteClientOnlyProperty("ahc", ResolveCssClass(ActiveColumnCssClass, 2));

			// Date data keys need converting before going to the client; the field itself is
			// replaced, so the server-side value changes from here on.
			if (Grid.HasDateDataKey)
				_activeCellIDPair = Grid.FixIdPairForClient(_activeCellIDPair) as ItemIDPair;

			// Positional slots 1 and 2 must match the indices handled in LoadPositionalProperty
			// and LoadClientPropsTransactionList, and PropCount 3.
			SetValue(1, _activeCellIDPair);
			SetValue(2, _activeGroupedRowIndecies);

			base.SaveClientProperties();
		}

		/// <summary>
		/// Called when the grid is about to Load properties from the client postback.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void LoadPositionalProperty(int index, object value)
		{
			if (index == 1)
			{
				ItemIDPair tempIDPair = _activeCellIDPair;
				Dictionary<string, object> idPairMap = value as Dictionary<string, object>;

				if (idPairMap != null)
				{
					_activeCellIDPair = new ItemIDPair(idPairMap);
					if (Grid.HasDateDataKey)
						_activeCellIDPair = Grid.FixIdPairFromClient(_activeCellIDPair) as ItemIDPair;
				}
				else if (value == null)
					this.ActiveCell = null;

				// NOTE:  When idPair is null, its either
				// 1) unspecified (the first time through),
				// 2) the next time in which the null value has just been assigned to the
				//    property, then we will raise an event and it will get rec'd and handled here as well,
				// so only raise an event when the new Pair has not been already null and was null just now.
				if (
					tempIDPair != _activeCellIDPair
					&& !(IdPairWillBeNullCell(tempIDPair)
						&& IdPairWillBeNullCell(_activeCellIDPair))
				)
				{
					this.EventList.Add(new Pair(GridActivationProps.ActiveCell, new Pair(tempIDPair,_activeCellIDPair)));
				}					
			}
			else if (index == 2)
			{
				GroupedRecord tempGroupedRow = ActiveGroupedRow;
				Dictionary<string, object> groupedRowMap = value as Dictionary<string, object>;
				if (groupedRowMap != null)
				{
					// The client sends the grouped-row path under "key" in the same leaf-first
					// order as the setter produces.
					object[] indexMap = groupedRowMap["key"] as object[];
					_activeGroupedRowIndecies = indexMap;
				}
				else if (value == null)
					this.ActiveGroupedRow = null;

				// Changes are compared as resolved records, so a new path that resolves to the
				// same row raises no event.
				if (tempGroupedRow != this.ActiveGroupedRow)
				{
					this.EventList.Add(new Pair(GridActivationProps.ActiveGroupedRow, new Pair(tempGroupedRow, ActiveGroupedRow)));
				}
			}
			else
			{
				base.LoadPositionalProperty(index, value);
			}
		}

		private bool IdPairWillBeNullCell(ItemIDPair idPair)
		{
			// A record index of -1 counts as no cell, the same as a null pair.
			return idPair == null || ((int)idPair.RecordIDPair["index"] == -1);
		}

		protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			// Restores state from the positional values already loaded; absent values leave the
			// current state untouched rather than clearing it.
			Dictionary<string,object> activeCellIDPairDictionary = GetValue(1, null) as Dictionary<string,object>;
			if (activeCellIDPairDictionary != null)
			{
				_activeCellIDPair = new ItemIDPair(activeCellIDPairDictionary);
				
				if (Grid.HasDateDataKey)
					_activeCellIDPair = Grid.FixIdPairFromClient(_activeCellIDPair) as ItemIDPair;
			}

			object[] activeGroupedRowIndecies = GetValue(2, null) as object [];
			if (activeGroupedRowIndecies != null)
			{
				_activeGroupedRowIndecies = activeGroupedRowIndecies;
			}

			base.LoadClientPropsTransactionList(list);
		}

        /// <summary>
        /// Register the scripts for the behavior.
        /// </summary>
        /// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);
            scriptReferences.Add(ControlRunBot.ResolveScriptReference(
				"Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", 
				"igWebDataGridActivation.js"));
        }

		#endregion //Serialization		

		#region ClientSideEvents
		/// <summary>
		/// Represents the client side events that can be hooked on the client.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)), 
		]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		public ActivationClientEvents ActivationClientEvents
		{
			get
			{
				return ClientEvents as ActivationClientEvents;
			}
		}
		#endregion //ClientSideEvents

		#region AutoPostBackFlags
		private ActivationAutoPostBackFlags _activationAutoPostBackFlags;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), 
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_P_ActivationAutoPostBackFlags")]
		public ActivationAutoPostBackFlags AutoPostBackFlags 
		{
			get
			{
				if (_activationAutoPostBackFlags == null)
				{
					_activationAutoPostBackFlags 
						= new ActivationAutoPostBackFlags(this.IsTrackingViewState);
				}
				return _activationAutoPostBackFlags;
			}
		}

		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return (_activationAutoPostBackFlags != null && !_activationAutoPostBackFlags.IsEmpty);
		}
		#endregion //AutoPostBackFlags

		#region CreateClientEvents
		/// <summary>
		/// Creates an instance of client events.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new ActivationClientEvents(Grid, this, true);
		}
		#endregion // CreateClientEvents

		#region Events 
        /// <summary>
        /// A prerender event of the behavior.
        /// </summary>
        /// <param name="sender"></param>
		void BehaviorEvents_PreRender(object sender)
		{
			if(ActiveCell != null)
			{
				StyleInfo styleInfo = Grid.RunBot.StyleBot.StyleInfo;

				//Get the stylung info for the active cell
				string activeCellCssClass = ResolveCssClass(ActiveCellCssClass, 0);
				// Backward compatible. - Append this class name to the XmlAttributes class.
				string _class = 
					ActiveCell.XmlAttributes["class"] as string;
				if (_class != null && _class.Length > 0)
					_class += " ";
				_class += activeCellCssClass;
				ActiveCell.XmlAttributes["class"] = _class;
				

				//Get the styling info for active row selectors
				IRowSelectorsBehavior rowSelectors = this.OwnerCollection.GetBehaviorByInterface<IRowSelectorsBehavior>();
				if (rowSelectors != null)
				{
					rowSelectors.AddSelectorClass(ActiveCell.Record as GridRecord, ResolveCssClass(ActiveRowCssClass, 1));
					rowSelectors.AddSelectorClass(ActiveCell.Record as GridRecord, ResolveCssClass(ActiveRowSelectorCssClass, 4));
					rowSelectors.AddSelectorImage(ActiveCell.Record as GridRecord, ResolveCssClass(ActiveRowSelectorImageCssClass, 3));
				}

				//get the stylilng info for the active row
				string activeRowCssClass = ResolveCssClass(ActiveRowCssClass, 1);
				// Backward compatible. - Append this class name to the XmlAttributes class.
				_class = 
					ActiveCell.Row.XmlAttributes["class"] as string;
				if (_class != null && _class.Length > 0)
					_class += " ";
				_class += activeRowCssClass;
				ActiveCell.Row.XmlAttributes["class"] = _class;
		
				//Get the stylung info for the active header html element
				FieldCaption activeColumnCaption = ActiveCell.Column.HeaderCaption;
				if (activeColumnCaption != null)
				{
					// Backward compatible. - Append this class name to the XmlAttributes class.
					_class = 
						activeColumnCaption.XmlAttributes["class"] as string;
					if (_class != null && _class.Length > 0)
						_class += " ";
					_class += ResolveCssClass(ActiveColumnCssClass, 2);
					activeColumnCaption.XmlAttributes["class"] = _class;
				}
			}
			else if(ActiveGroupedRow != null)
			{
				GroupedRecord groupedRow = ActiveGroupedRow;
				groupedRow.ActiveRowCss = ResolveCssClass(ActiveRowCssClass, 1);
				groupedRow.ActiveCellCss = ResolveCssClass(ActiveCellCssClass, 0);
			}
		}

		/// <summary>
		/// Raised when the ActiveCell changes.
		/// </summary>
		public event ActiveCellChangedEventHandler ActiveCellChanged
		{
			add
			{
				Grid.ActiveCellChanged += value;
			}
			remove
			{
				Grid.ActiveCellChanged -= value;
			}
		}

		/// <summary>
		/// Fires the ActiveCellChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnActiveCellChanged(ActiveCellEventArgs e)
		{
			ActiveCellChangedEventHandler handler = Grid.GridEvents[WebDataGrid.EventActiveCellChangedID] as ActiveCellChangedEventHandler;
			if (handler != null)
			{
				handler(Grid, e);
			}
		}

		/// <summary>
		/// Raised when the active grouped row changes.
		/// </summary>
		public event ActiveGroupedRowChangedEventHandler ActiveGroupedRowChanged
		{
			add
			{
				((ContainerGrid)Grid).ActiveGroupedRowChanged += value;
			}
			remove
			{
				 ((ContainerGrid)Grid).ActiveGroupedRowChanged -= value;
			}
		}

		/// <summary>
		/// Fires the ActiveGroupedRowChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnActiveGroupedRowChanged(ActiveGroupedRowEventArgs e)
		{
			ActiveGroupedRowChangedEventHandler handler = Grid.GridEvents[ContainerGrid.EventActiveGroupedRowChangedID] as ActiveGroupedRowChangedEventHandler;
			if (handler != null)
			{
				handler(Grid, e);
			}
		}
		#endregion // Events

		#region Raise events
		/// <summary>
		/// Causes any events which were marshaled from the client in order 
		/// to be processed on the server to be raised.
		/// </summary>
		protected override internal void RaiseServerEvents()
		{
			base.RaiseServerEvents();
			foreach (Pair eventPair in this.EventList)
			{
				switch((GridActivationProps)eventPair.First)
				{
					case GridActivationProps.ActiveCell:
						{
							Pair activeCellPair = (Pair)eventPair.Second;
							OnActiveCellChanged(new ActiveCellEventArgs(
								Grid.Rows.GetCellFromIDPair(activeCellPair.First as ItemIDPair),
								Grid.Rows.GetCellFromIDPair(activeCellPair.Second as ItemIDPair)));

							// reset the enumerators after the events are raised
							if (Grid.GetDataView().DataAdapter.Records != null)
								Grid.GetDataView().DataAdapter.Records.GetEnumerator().Reset();
						}
						break;

					case GridActivationProps.ActiveGroupedRow:
						{
							Pair activeGroupedRowPair = (Pair)eventPair.Second;
							OnActiveGroupedRowChanged(new ActiveGroupedRowEventArgs(
								activeGroupedRowPair.First as GroupedRecord,
								activeGroupedRowPair.Second as GroupedRecord));
						}
						break;
				}
			}
		}
		#endregion // Raise events

		#region ICloneable Members

		/// <summary>
		/// Clones the Activation Behavior.
		/// </summary>
		/// <param name="obj"></param>
		public override void CopyTo(ObjectBase obj)
		{
			base.CopyTo(obj);
			Activation cloneActivation = (Activation)obj;
			if (ActiveCell != null)
			{
				// The copy never carries an active cell; only ActiveCellChanged handlers and
				// postback flags carry over.
				cloneActivation.ActiveCell = null;
			}
			if (cloneActivation.Grid != null && this.Grid != null)
			{
				if (this.Grid.GridEvents[WebDataGrid.EventActiveCellChangedID] != null)
				{
					cloneActivation.Grid.GridEvents.AddHandler(WebDataGrid.EventActiveCellChangedID, this.Grid.GridEvents[WebDataGrid.EventActiveCellChangedID]);
				}
			}

			if (this._activationAutoPostBackFlags != null)
			{
				this._activationAutoPostBackFlags.CopyTo(cloneActivation.AutoPostBackFlags);
			}
		}
		
		#endregion

		#region Private Methods
		/// <summary>
		/// Returns a bool indicating whether the active GroupedRow set is hidden.
		/// </summary>
		private bool IsGroupedRowHidden(GroupedRecord groupedRow)
		{
			// Check if the same grid has the grouped row that is hidden
			GroupedRecordCollection groupedCollection = groupedRow.OwnerCollection;
			while (groupedCollection != null && groupedCollection.ParentRow != null)
			{
				if (!groupedCollection.ParentRow.Expanded)
					return true;
				groupedCollection = groupedCollection.ParentRow.OwnerCollection;
			}

			// Check if the row that contains the grouped grid is hidden
			ContainerGrid owner = Grid as ContainerGrid;
			// Container rows that are not expanded hide the grouped row at once.
			ContainerGridRecord ownerGridRow = owner.ParentRow;
			if (ownerGridRow != null)
			{
				if (ownerGridRow.Expanded)
				{
					owner = ownerGridRow.OwnerControl;					
					bool isHidden = false;
					isHidden = this.IsRowHiddenByCollapsedRow(owner, ownerGridRow);					
					// Climb grid by grid up to the main grid's view; any collapsed container row
					// or grouped row on the way hides the target.
					while (!isHidden && owner != owner.MainGrid.GridView)
					{
						ownerGridRow = owner.ParentRow;
						owner = owner.ParentRow.OwnerControl;
						isHidden = this.IsRowHiddenByCollapsedRow(owner, ownerGridRow);
					}
					return isHidden;
				}
				return true;				
			}		
			
			return false;
		}

		/// <summary>
		/// Returns a bool indicating whether the active cell is in a hidden row.
		/// </summary>
		private bool IsCellHidden(GridRecordItem cell)
		{
			bool isHidden = false;
			ContainerGrid owner = Grid as ContainerGrid;
			ContainerGridRecord grow = (ContainerGridRecord)cell.Row;
			isHidden = this.IsRowHiddenByCollapsedRow(owner, grow);
			while (!isHidden && owner != owner.MainGrid.GridView)
			{
				grow = owner.ParentRow;
				owner = owner.ParentRow.OwnerControl;
				isHidden = this.IsRowHiddenByCollapsedRow(owner, grow);
			}
			return isHidden;
		}

		/// <summary>
		/// Returns a bool indicating whether the row is hidden due to collapsed row/grouped row.
		/// </summary>
		private bool IsRowHiddenByCollapsedRow(ContainerGrid grid, ContainerGridRecord row)
		{
			if (grid.ParentRow != null)
			{
				if (!grid.ParentRow.Expanded)
					return true;
			}
			if (grid.GroupedRows.Count > 0)
			{
				// Find the yound grouped row parent of the row and 
				// check it is expanded. If not return isHidden = true.
				GroupedRecord groupedRow = grid.GroupedRows.GetGroupedRow(row);
				// Grouped rows nest: recurse into the innermost group holding the row, where any
				// collapsed level hides it.
				return this.IsRowHiddenByGroupedRecord(groupedRow, row);
			}
			return false;
		}

		/// <summary>
		/// Returns a bool indicating whether the GroupedRecord is hidden.
		/// </summary>
		private bool IsRowHiddenByGroupedRecord(GroupedRecord groupedRow, ContainerGridRecord row)
		{
			if (groupedRow != null)
			{
				if (!groupedRow.Expanded)
					return true;
			}

			// Runs even when groupedRow is null.
			if (groupedRow.HasChildGroupRows)
			{
				GroupedRecord childGroupedRow = groupedRow.ChildGroupRows.GetGroupedRow(row);
				return this.IsRowHiddenByGroupedRecord(childGroupedRow, row);
			}
			else
			{
				return false;
			}
		}
		#endregion Private Methods

		#region ISupportPersistence
		public ControlData SaveSettings()
		{
			PersistenceManager persistenceManager = PersistenceManager.GetInstance();
			ControlData ctrlData = persistenceManager.SaveControlByDefault(this, BehaviorName);
			if (ctrlData != null)
			{
				if (this._activeGroupedRowIndecies != null)
				{
					PropertyData propData = new PropertyData();
					propData.Name = "ActiveGroupedRow";
					// Stored as the raw index array; the active cell is stored as a JSON string by
					// JavaScriptSerializer and read back the same way in LoadSettings.
					propData.Value = _activeGroupedRowIndecies;
					ctrlData.Properties.Add(propData);
				}
				if (this._activeCellIDPair != null)
				{
					PropertyData propData = new PropertyData();
					propData.Name = "ActiveCell";
					JavaScriptSerializer serializer = new JavaScriptSerializer();
					propData.Value = serializer.Serialize(_activeCellIDPair);
					ctrlData.Properties.Add(propData);
				}
				return ctrlData;
			}
			return null;
		}

		public void LoadSettings(ControlData data)
		{
			if (data == null) return;

			PersistenceManager persistenceManager = PersistenceManager.GetInstance();
            persistenceManager.LoadControl(this, data);
			 
			// A missing entry clears the state, so loading settings replaces rather than merges.
			PropertyData propData = data.Properties.Find(delegate(PropertyData property) { return property.Name == "ActiveGroupedRow"; });
			if (propData != null)
			{
				_activeGroupedRowIndecies = (object[])propData.Value;
			}
			else
			{
				_activeGroupedRowIndecies = null;
			}

			propData = data.Properties.Find(delegate(PropertyData property) { return property.Name == "ActiveCell"; });
			if (propData != null)
			{
				JavaScriptSerializer serializer = new JavaScriptSerializer();
				this._activeCellIDPair = serializer.Deserialize<ItemIDPair>((string)propData.Value); 
			}
			else
			{
				_activeCellIDPair = null;
			}
		}
		#endregion
	}
}
