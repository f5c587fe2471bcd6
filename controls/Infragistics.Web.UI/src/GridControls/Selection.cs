/*
 * Keeps the cell, row and column selection of a grid and moves it between server and client.
 * OnLoad subscribes to the grid's rendering, behaviors-loaded and reset events and to the paging
 * behavior. Before rendering, BehaviorEvents_PreRender appends the resolved selected-class names
 * to the class attribute of selected cells, headers and row selectors. SaveClientProperties writes
 * the selection into positional values 5, 6 and 7 as row id pairs and column indexes. On postback,
 * LoadPositionalProperty rebuilds the collections from those values and queues old/new pairs in
 * EventList, which RaiseServerEvents later turns into grid selection events. SaveSettings and
 * LoadSettings store the same selection for persistence, keyed by column key and row data key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;

using Pair = System.Web.UI.Pair;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.Framework.Persistence;
using System.Design;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Contains definitions for properties, events and methods of the Selection behavior.
	/// This class allows multiple cells to be selected and exposes properties and server-side events to manage them.
	/// </summary>
	[LocalizedDescription("BHVRD_Selection")]
    [LocalizedDisplayName("BHVR_Selection")]
	[BandLevelSupport(false)]
	public class Selection : GridBehavior, ISelectionBehavior, IBehaviorInterface, IHierarchicalBehavior, ISupportPersistence
	{
		/// <summary>
		/// Returned by Name and used as the persistence key passed to SaveControlByDefault in
		/// SaveSettings.
		/// </summary>
		internal const string BehaviorName = "Selection";

		/// <summary>
		/// Keys for the string-keyed GetValue/SetValue storage. The four class-name keys back the
		/// appearance properties, and the last two back EnableHiddenSelection and
		/// EnableCrossPageSelection.
		/// </summary>
		private const string SELECTEDCELLCSSCLASS = "P0";
		private const string SELECTEDROWSELECTORIMGCSSCLASS = "P1";
		private const string SELECTEDROWSELECTORCSSCLASS = "P2";
		private const string SELECTEDHEADERCSSCLASS = "P3";
		private const string ENABLEHIDDENSELECTION = "P4";
		private const string ENABLECROSSPAGESELECTION = "P5";
		/// <summary>
		/// Each of these is created lazily by its property getter, so the field can be null.
		/// SaveSettings reads the fields directly and skips a null one instead of creating an empty
		/// collection.
		/// </summary>
		private SelectedCellCollection _selectedCells;
		private SelectedColumnCollection _selectedColumns;
		private SelectedRowCollection _selectedRows;
		/// <summary>
		/// The delegate instances are kept so the same handler object can be removed in OnLoad
		/// before re-subscribing and again in OnUnload.
		/// </summary>
		private GridBehaviorEvents.RenderingContentHandler _gridPreRender;
		private GridBehaviorEvents.BehaviorsLoadedHandler _behaviorsLoaded;
		/// <summary>
		/// The paging behavior found among the sibling behaviors. It stays null in design mode or
		/// when no behavior implements IPaging.
		/// </summary>
		private IPaging _paging;
		private PageIndexChangedHandler _pageIndexChanged;
		private GridBehaviorEvents.ResetToDefaultHandler _resetToDefault;
		/// <summary>
		/// Set by BehaviorEvents_ResetToDefault. While it is true, the posted selection values 5 to
		/// 7 are not applied, so a reset selection is not refilled from client state. Nothing in
		/// this class sets it back to false.
		/// </summary>
		private bool _hasBeenReset;
		private SelectionAutoPostBackFlags _selectionAutoPostBackFlags;

		/// <summary>
		/// The order of entries matters: 0 is the selected cell, 1 the row selector, 2 the row
		/// selector image and 3 the header. These indexes are the second argument passed to
		/// ResolveCssClass throughout this class. OnLoad rewrites the name and selector of entry 0.
		/// </summary>
		private RoleInfo[] _roleInfos = new RoleInfo[] {
			new RoleInfo("SelectedCell", RolePath.CellContent, string.Format("TBODY>TR>TD.{0}SelectedCell", "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder), (int)RolePriority.Type.Selection_E),
			new RoleInfo("SelectedRowSelector", RolePath.RowSelector, null, (int)RolePriority.Type.Selection_W),
			new RoleInfo("SelectedRowSelectorImage", RolePath.RowSelectorImage, null, (int)RolePriority.Type.Selection_W),
			new RoleInfo("SelectedHeader", RolePath.FieldHeader, null, (int)RolePriority.Type.Selection_S)
		};

		/// <summary>
		/// Called when the control is loaded into the memory heirarchy.
		/// </summary>
		protected override void OnLoad()
		{	
			// For an IE6 user agent the role gets an "IE6" suffix and the parts are joined with a
			// space (descendant) instead of ">" (child). Otherwise {1} is empty and {2} is ">",
			// which gives "TBODY>TR>TD.igg_<placeholder>SelectedCell", the same selector as the
			// field initializer.
			string ieSelector = Grid.RunBot.UserAgent.IsIE6 ? "IE6" : string.Empty;
			string childQualifier = Grid.RunBot.UserAgent.IsIE6 ? " " : ">";
			string selector = "TBODY{2}TR{2}TD.{0}SelectedCell{1}";
			_roleInfos[0].RoleName += ieSelector;
			_roleInfos[0].Selector = string.Format(selector, "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, ieSelector, childQualifier);

			// The stored handler is removed before a new one is added, so repeated OnLoad calls
			// leave a single RenderingContent subscription. The same pattern is used for
			// BehaviorsLoaded below.
			if (this._gridPreRender != null)
				this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;

			this.Grid.BehaviorEvents.RenderingContent += this._gridPreRender = new GridBehaviorEvents.RenderingContentHandler(this.BehaviorEvents_PreRender);

			if (this._behaviorsLoaded != null)
				this.Grid.BehaviorEvents.BehaviorsLoaded -= this._behaviorsLoaded;

			this.Grid.BehaviorEvents.BehaviorsLoaded += this._behaviorsLoaded = new GridBehaviorEvents.BehaviorsLoadedHandler(BehaviorEvents_BehaviorsLoaded);

			// ResetToDefault is guarded by the null field instead of remove-and-add, so it is
			// attached once until OnUnload clears the field.
			if (this._resetToDefault == null)
			{
				this._resetToDefault = new GridBehaviorEvents.ResetToDefaultHandler(this.BehaviorEvents_ResetToDefault);
				this.Grid.BehaviorEvents.ResetToDefault += this._resetToDefault;
			}

			// The paging behavior may not be reachable yet at this point. BehaviorsLoaded calls
			// AttachToPaging again once every behavior is loaded.
			this.AttachToPaging();
		}

		/// <summary>
		/// Finds the paging behavior and subscribes to PageIndexChanged. Because the handler field
		/// is checked for null, calling this from both OnLoad and BehaviorsLoaded subscribes only
		/// once. It does nothing in design mode.
		/// </summary>
		private void AttachToPaging()
		{
			if (!this.Grid.RunBot.DesignMode)
			{
				this._paging = this.OwnerCollection.GetBehaviorByInterface<IPaging>();

				if (this._paging != null && this._pageIndexChanged == null)
				{
					this._pageIndexChanged = new PageIndexChangedHandler(this.Paging_PageIndexChanged);
					this._paging.PageIndexChanged += this._pageIndexChanged;
				}
			}
		}

		/// <summary>
		/// Called when control is no longer needed in memory heirarchy
		/// </summary>
		protected override void OnUnload()
		{
			// Every subscription is removed and its field is nulled, so a later OnLoad starts with
			// no handlers and re-attaches all of them, including ResetToDefault and paging.
			if (this._gridPreRender != null)
				this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;
			this._gridPreRender = null;

			if (this._behaviorsLoaded != null)
				this.Grid.BehaviorEvents.BehaviorsLoaded -= this._behaviorsLoaded;
			this._behaviorsLoaded = null;

			if (this._resetToDefault != null)
			{
				this.Grid.BehaviorEvents.ResetToDefault -= this._resetToDefault;
				this._resetToDefault = null;
			}

			// The paging handler is removed only when both the behavior and the handler were
			// captured. _paging itself keeps its reference.
			if (this._paging != null && this._pageIndexChanged != null)
			{
				this._paging.PageIndexChanged -= this._pageIndexChanged;
				this._pageIndexChanged = null;
			}
		}

		/// <summary>
		/// The name of the behavior.
		/// </summary>
		public override string Name
		{
			get { return BehaviorName; }
		}

		/// <summary>
		/// Returns the count of role infos known to this behavior.
		/// </summary>
		/// <returns></returns>
		protected override int GetRoleCount()
		{
			return _roleInfos.Length;
		}

		/// <summary>
		/// Returns one of the role infos known to this behavior.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		protected override RoleInfo GetRoleInfo(int index)
		{
			// An out-of-range index returns null instead of throwing. For example, index 4 with
			// four roles gives null.
			if (index < 0 || index >= this.GetRoleCount()) return null;
			return _roleInfos[index];
		}

		/// <summary>
		/// Returns the amount of properties in this behavior.
		/// </summary>
		protected override int PropCount
		{
			get { return 8; }
		}

		/// <summary>
		/// Overridden. Registers behavior specific script files.
		/// </summary>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);
            // The selection client script is added after the base behavior's scripts.
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridSelection.js"));
		}

		/// <summary>
		/// Cells and rows are cleared entirely, but a selected column is kept while its key still
		/// resolves in Grid.Fields. The loop runs backward so RemoveAt never shifts an unvisited
		/// index: for [A,B,C] with B gone, i=2 keeps C, i=1 removes B and i=0 keeps A.
		/// </summary>
		private void BehaviorEvents_ResetToDefault(object sender, EventArgs e)
		{
			this._hasBeenReset = true;
			this.SelectedCells.Clear();
			this.SelectedRows.Clear();
			for (int i = this.SelectedColumns.Count - 1; i >= 0; i--)
			{
				if (this.Grid.Fields.FromKey(this.SelectedColumns[i].Key) == null)
				{
					this.SelectedColumns.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Runs while the grid renders. It appends the selected-cell class to individually selected
		/// cells, to every item of a selected row, and to the item at each selected column's index
		/// in every row. It also adds the selector class and image through IRowSelectorsBehavior,
		/// when that behavior exists, and the header class to each selected column's caption.
		/// </summary>
		private void BehaviorEvents_PreRender(object sender)
		{
			IRowSelectorsBehavior selectorBehavior = this.OwnerCollection.GetBehaviorByInterface<IRowSelectorsBehavior>();
			string selectedSelectorClass = this.ResolveCssClass(SelectedRowSelectorCssClass, 1);
			string selectedSelectorImageClass = this.ResolveCssClass(SelectedRowSelectorImageCssClass, 2);
			string selectedCellClass = this.ResolveCssClass(SelectedCellCssClass, 0);
			string attributeVal;

			foreach (GridRecordItem item in this.SelectedCells)
			{
				if (item != null)
				{
					attributeVal = item.XmlAttributes["class"] as string;
					// A space is added only when the attribute already has text. For example,
					// "alt" becomes "alt sel", while a null attribute becomes just "sel", because
					// concatenating null with a string yields the string.
					if (attributeVal != null && attributeVal.Length > 0) attributeVal += " ";
					attributeVal += selectedCellClass;
					item.XmlAttributes["class"] = attributeVal;
					
					// The row selector class and image are added once per selected cell, so a row
					// with three selected cells gets three AddSelectorClass calls.
					if (selectorBehavior != null)
						selectorBehavior.AddSelectorClass(item.Record as GridRecord, selectedSelectorClass);

					if (selectorBehavior != null)
						selectorBehavior.AddSelectorImage(item.Record as GridRecord, selectedSelectorImageClass);
				}
			}

			foreach (GridRecord row in this.SelectedRows)
			{
				if (row != null)
				{
					if (selectorBehavior != null)
						selectorBehavior.AddSelectorClass(row, selectedSelectorClass);

					if (selectorBehavior != null)
						selectorBehavior.AddSelectorImage(row, selectedSelectorImageClass); 

					// Every item of a selected row gets the selected-cell class, as if each cell
					// were selected individually.
					for (int x = 0; x < row.Items.Count; x++)
					{
						GridRecordItem item = row.Items[x];
						if (item != null)
						{
							attributeVal = item.XmlAttributes["class"] as string;
							if (attributeVal != null && attributeVal.Length > 0) attributeVal += " ";
							attributeVal += selectedCellClass;
							item.XmlAttributes["class"] = attributeVal;
						}
					}
				}
			}

			// The header class is resolved only here, because only selected columns style a
			// caption.
			string selectedHeaderClass = this.ResolveCssClass(SelectedHeaderCssClass, 3);

			foreach (ControlDataField col in this.SelectedColumns)
			{
				if (col != null)
				{
					FieldCaption caption = col.HeaderCaption;
					if (caption != null)
					{
						attributeVal = caption.XmlAttributes["class"] as string;
						if (!String.IsNullOrEmpty(attributeVal)) attributeVal += " ";
						attributeVal += selectedHeaderClass;
						caption.XmlAttributes["class"] = attributeVal;
					}

					// A selected column styles the item at col.Index in each row of Grid.Rows, so
					// only rows currently held by the grid are affected.
					for (int rowIndex = 0; rowIndex < this.Grid.Rows.Count; rowIndex++)
					{
						GridRecord row = this.Grid.Rows[rowIndex];
						GridRecordItem element = row.Items[col.Index];
						if (element != null)
						{
							attributeVal = element.XmlAttributes["class"] as string;
							if (attributeVal != null && attributeVal.Length > 0) attributeVal += " ";
							attributeVal += selectedCellClass;
							element.XmlAttributes["class"] = attributeVal;
						}
					}
				}
			}
		}

		/// <summary>
		/// This second attach attempt catches a paging behavior that was not yet reachable during
		/// OnLoad.
		/// </summary>
		private void BehaviorEvents_BehaviorsLoaded(object sender, EventArgs e)
		{
			this.AttachToPaging();			
		}

		/// <summary>
		/// When cross-page selection is off, cell and row entries whose indexer returns null after
		/// the page change are removed. Entries the current page still resolves stay. When it is
		/// on, nothing is removed, and SaveClientProperties sends the unresolved entries from their
		/// stored id pairs. Selected columns are not touched.
		/// </summary>
		private void Paging_PageIndexChanged(object sender, PagingEventArgs e)
		{
			if (!this.EnableCrossPageSelection)
			{
				for (int i = this.SelectedCells.Count - 1; i >= 0; i--)
				{
					if (this.SelectedCells[i] == null)
						this.SelectedCells.RemoveAt(i);
				}

				for (int i = this.SelectedRows.Count - 1; i >= 0; i--)
				{
					if (this.SelectedRows[i] == null)
						this.SelectedRows.RemoveAt(i);
				}
			}
		}

		// *** Public Properties ***
		/// <summary>
		/// Gets or sets a value which specifies which rows or cells change their selection which when a cell is clicked 
		/// when multiple selection or single selection is used.
		/// </summary>
		[DefaultValue(CellClickAction.Cell)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_CellClickAction")]
		[NotifyParentProperty(true)]
		public CellClickAction CellClickAction
		{
			// Positional values 1 to 4 hold the click action and select types. Positions 5 to 7
			// carry the selection data in SaveClientProperties and LoadPositionalProperty.
			get { return (CellClickAction)GetValue(1, CellClickAction.Cell); }
			set { SetValue(1, value); }
		}

		/// <summary>
		/// Gets or sets a value which determines if a cell can be selected by clicking on it. 
		/// by clicking on cells.
		/// </summary>
		[DefaultValue(SelectType.Single)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_CellSelectType")]
		public SelectType CellSelectType
		{
			get { return (SelectType)GetValue(2, SelectType.Single); }
			set	{ SetValue(2, value); }
		}

		/// <summary>
		/// Gets or sets a value which determines if a row can be selected by clicking 
		/// on the row selectors or possibly a cell.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(SelectType.None)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_RowSelectType")]
		public SelectType RowSelectType
		{
			get { return (SelectType)GetValue(3, SelectType.None); }
			set { SetValue(3, value); }
		}

		/// <summary>
		/// Gets or sets a value which determines if a column can be selected 
		/// by clicking on a column header.
		/// </summary>
		[DefaultValue(SelectType.None)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ColumnSelectType")]
		public SelectType ColumnSelectType
		{
			get { return (SelectType)GetValue(4, SelectType.None); }
			set	{SetValue(4, value); }
		}

		/// <summary>
		/// Returns a collection of selected cells.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[PersistenceIgnore]
		public SelectedCellCollection SelectedCells
		{
			// Created on first read, bound to the current Grid. The rows and columns getters below
			// follow the same pattern.
			get 
			{
				if (this._selectedCells == null)
					this._selectedCells = new SelectedCellCollection(this.Grid);

				return this._selectedCells;
			}
		}

		/// <summary>
		/// Returns a collection of selected rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[PersistenceIgnore]
		public SelectedRowCollection SelectedRows
		{
			get 
			{
				if (this._selectedRows == null)
					this._selectedRows = new SelectedRowCollection(this.Grid);

				return this._selectedRows;
			}
		}

		/// <summary>
		/// Returns a collection of selected columns.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[PersistenceIgnore]
		public SelectedColumnCollection SelectedColumns
		{
			get 
			{
				if (this._selectedColumns == null)
					this._selectedColumns = new SelectedColumnCollection(this.Grid);

				return this._selectedColumns;
			}
		}

		/// <summary>
		/// Gets or sets the name of a cascading style sheet (css) class that determines the selected cells appearance.
		/// </summary>
		[LocalizedDescription("LD_P_SelectedCellCssClass")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SelectedCellCssClass
		{
			// Passed with role index 0 to ResolveCssClass in BehaviorEvents_PreRender and
			// SaveClientProperties. The other three class properties use indexes 3, 1 and 2.
			get { return this.GetValue(SELECTEDCELLCSSCLASS, ""); }
			set { this.SetValue(SELECTEDCELLCSSCLASS, value); }
		}

		/// <summary>
		/// Gets and sets the name of a cascading style sheet (css) class which determines the selected header appearance.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_SelectedHeaderCssClass")]
		[NotifyParentProperty(true)]
		public string SelectedHeaderCssClass
		{
			get { return this.GetValue(SELECTEDHEADERCSSCLASS, ""); }
			set { this.SetValue(SELECTEDHEADERCSSCLASS, value); }
		}

		/// <summary>
		/// Gets or sets a value which specifies the name of the cascading style sheet (css) class which determines the row selector appearance of a selected row. 
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		[LocalizedDescription("LD_P_SelectedRowSelectorCssClass")]
		[NotifyParentProperty(true)]
		public string SelectedRowSelectorCssClass
		{
			get { return this.GetValue(SELECTEDROWSELECTORCSSCLASS, ""); }
			set { this.SetValue(SELECTEDROWSELECTORCSSCLASS, value); }
		}

		/// <summary>
		/// Gets or sets the name of the cascading style sheet (css) class which determines the row selector image appearance of a selected row. 
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_SelectedRowSelectorImageCssClass")]
		[NotifyParentProperty(true)]
		public string SelectedRowSelectorImageCssClass
		{
			get { return this.GetValue(SELECTEDROWSELECTORIMGCSSCLASS, ""); }
			set { this.SetValue(SELECTEDROWSELECTORIMGCSSCLASS, value); }
		}

		/// <summary>
		/// Gets or sets a value which specifies whether the WebDataGrid grid should keep the information about 
		/// the selected cells or rows when we go to another pge of the data source, and then back to the page where the selection
		/// was originally made.
		/// </summary>
		[LocalizedDescription("LD_P_EnableCrossPageSelection")]
		[DefaultValue(false)]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		public bool EnableCrossPageSelection
		{
			// Read only in Paging_PageIndexChanged. When false, unresolved cell and row entries
			// are dropped on a page change.
			get { return this.GetValue(ENABLECROSSPAGESELECTION, false); }
			set { this.SetValue(ENABLECROSSPAGESELECTION, value); }
		}

		/// <summary>
		/// Gets or sets a value used to determine if hidden columns/rows can be selected or if they should be left out of the collections.
		/// </summary>
		[LocalizedDescription("LD_P_EnableHiddenSelection")]
		[DefaultValue(false)]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		public bool EnableHiddenSelection
		{
			// Used in this class only as the "ehs" value written by SaveClientProperties.
			get { return this.GetValue(ENABLEHIDDENSELECTION, false); }
			set { this.SetValue(ENABLEHIDDENSELECTION, value); }
		}

		/// <summary>
		/// Serializes client-side properties to the client.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// The resolved class names use the same role indexes as _roleInfos.
			this.WriteClientOnlyProperty("sc", this.ResolveCssClass(this.SelectedCellCssClass, 0));
			this.WriteClientOnlyProperty("sr", this.ResolveCssClass(this.SelectedRowSelectorCssClass, 1));
			this.WriteClientOnlyProperty("si", this.ResolveCssClass(this.SelectedRowSelectorImageCssClass, 2));
			this.WriteClientOnlyProperty("sh", this.ResolveCssClass(this.SelectedHeaderCssClass, 3));
			this.WriteClientOnlyProperty("ehs", this.EnableHiddenSelection);

			// Each selected cell is sent as [row IDPair, column index]. A resolved item supplies
			// its row's IDPair and item.Index. A null item falls back to the id pair stored at the
			// same index in _idPairs. For example, with two cells where the second is unresolved,
			// entry 1 uses _idPairs[1]["rowIDPair"] and _idPairs[1]["columnIDPair"]["index"].
			if (this.SelectedCells.Count > 0)
			{
				int count = SelectedCells.Count;
				ArrayList selectedCells = new ArrayList();

				for (int i = 0; i < count; i++)
				{                    
					GridRecordItem item = this.SelectedCells[i];

					if (item != null)
					{
						GridRecord row = (GridRecord)item.Owner.Record;
						// With a date data key, the row id pair is passed through
						// FixIdPairForClient before sending. LoadPositionalProperty reverses this
						// with FixIdPairFromClient.
						selectedCells.Add(new object[] { this.Grid.HasDateDataKey ? this.Grid.FixIdPairForClient(row.IDPair) as IDPair : row.IDPair, item.Index });
					}

					if (item == null && SelectedCells._idPairs.Count > i)
					{
						selectedCells.Add(new object[] {
							this.Grid.HasDateDataKey ? this.Grid.FixIdPairForClient(SelectedCells._idPairs[i]["rowIDPair"] as IDPair) as IDPair : SelectedCells._idPairs[i]["rowIDPair"] as IDPair, 
							(SelectedCells._idPairs[i]["columnIDPair"] as IDPair)["index"]
						});
					}
				}

				// An empty collection stores null at position 5 instead of an empty array. Rows
				// and columns below do the same at 6 and 7.
				this.SetValue(5, selectedCells.ToArray());
			}
			else
			{
				this.SetValue(5, null);
			}

			// Rows use the same resolved-or-stored pattern, sending one id pair per row.
			if (this.SelectedRows.Count > 0)
			{
				int count = SelectedRows.Count;
				ArrayList selectedRows = new ArrayList();

				for (int i = 0; i < count; i++)
				{                    
					GridRecord row = this.SelectedRows[i];

					if (row != null)
					{						
						selectedRows.Add(this.Grid.HasDateDataKey ? this.Grid.FixIdPairForClient(row.IDPair) : row.IDPair);
					}

					if (row == null && SelectedRows._idPairs.Count > i)
					{						
						selectedRows.Add(this.Grid.HasDateDataKey ? this.Grid.FixIdPairForClient(SelectedRows._idPairs[i]) as IDPair : SelectedRows._idPairs[i]);
					}
				}

				this.SetValue(6, selectedRows.ToArray());
			}
			else
			{
				this.SetValue(6, null);
			}

			// Columns are sent only as field indexes. Null entries are skipped, and there is no id
			// pair fallback.
			if (this.SelectedColumns.Count > 0)
			{
				int count = SelectedColumns.Count;
				ArrayList selectedColumns = new ArrayList();

				for (int i = 0; i < count; i++)
				{                    
					ControlDataField column = this.SelectedColumns[i];

					if (column != null)
					{						
						selectedColumns.Add(column.Index);
					}
				}

				this.SetValue(7, selectedColumns.ToArray());
			}
			else
			{
				this.SetValue(7, null);
			}

			// The base call comes last, after positions 5 to 7 hold the current selection.
			base.SaveClientProperties();
		}

		/// <summary>
		/// Loads the client properties from the transaction list. Overridden. Do not call directly.
		/// </summary>
		protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			// Skipped entirely after a reset. Otherwise it reads positions 5 to 7 and adds their
			// entries to the selection collections. Each cell entry is [row id pair dictionary,
			// column index]; entries that are null, or whose row part is null, are ignored.
			if (!this._hasBeenReset)
			{
				object obj = null;
				object[] sc = GetValue(5, obj) as object[];

				if (sc != null)
				{
					GetValue(5, (string)null);

					foreach (object[] r in sc)
					{
						if (r != null && r[0] != null)
						{
							IDPair rowIdPair = new IDPair(r[0] as Dictionary<string, object>);

							if (this.Grid.HasDateDataKey)
								rowIdPair = this.Grid.FixIdPairFromClient(rowIdPair) as IDPair;

							// The column index is used twice: to fetch the field key and as the
							// IDPair index. For example, r[1] = 3 yields the key of Fields[3] with
							// index 3.
							ItemIDPair p = new ItemIDPair(rowIdPair, new IDPair(new object[] { this.Grid.Fields[(int)r[1]].Key }, int.Parse(r[1].ToString())));
							this.SelectedCells.Add((Dictionary<string, object>)p);
						}
					}
				}

				// Each non-null row entry is a dictionary turned into an IDPair, with the date-key
				// conversion applied when the grid has one.
				object[] sr = GetValue(6, obj) as object[];
				if (sr != null)
				{
					foreach (object rowIdPairAsObject in sr)
					{
						if (rowIdPairAsObject != null)
						{
							IDPair rowIdPair = new IDPair(rowIdPairAsObject as Dictionary<string, object>);

							if (this.Grid.HasDateDataKey)
								rowIdPair = this.Grid.FixIdPairFromClient(rowIdPair) as IDPair;

							this.SelectedRows.Add((Dictionary<string, object>)rowIdPair);
						}
					}
				}

				// Column entries are parsed through ToString, so a boxed number and a numeric
				// string are both accepted.
				object[] sco = GetValue(7, obj) as object[];
				if (sco != null)
				{
					foreach (object c in sco)
					{
						ControlDataField col = this.Grid.Fields[int.Parse(c.ToString())];
						if (col != null)
							this.SelectedColumns.Add(col);
					}
				}
			}

			base.LoadClientPropsTransactionList(list);
		}

		/// <summary>
		/// Loads client properties from the positional properties.Overridden. Do not call directly.
		/// </summary>
		protected override void LoadPositionalProperty(int index, object value)
		{
			// Positions 5 to 7 get special handling only while no reset has happened; everything
			// else, including those positions after a reset, goes to the base class. For each
			// position, the current collection is copied into a new snapshot, cleared, and
			// refilled from the posted array. An old/new Pair is then queued in EventList for
			// RaiseServerEvents.
			if (!this._hasBeenReset && index == 5)
			{				
				if (value is object[])
				{
					SelectedCellCollection oldSelectedCells = new SelectedCellCollection(this.Grid);

					// i tracks the position so that an unresolved entry is copied through
					// GetIDPair at the same index. This keeps off-page selections in the old
					// snapshot.
					int i = 0;
					foreach(GridRecordItem item in this.SelectedCells)
					{
						if (item != null)
							oldSelectedCells.Add(item);
						else
							oldSelectedCells.Add((Dictionary<string, object>)this.SelectedCells.GetIDPair(i));

						i++;
					}

					this.SelectedCells.Clear();

					object[] data = (object[])value;

					foreach (object[] d in data)
					{
						IDPair rowIdPair = new IDPair(d[0] as Dictionary<string, object>);

						if (this.Grid.HasDateDataKey)
							rowIdPair = this.Grid.FixIdPairFromClient(rowIdPair) as IDPair;

						ItemIDPair p = new ItemIDPair(rowIdPair, new IDPair(new object[] { this.Grid.Fields[(int)d[1]].Key }, int.Parse(d[1].ToString())));
						this.SelectedCells.Add((Dictionary<string, object>)p);
					}
					// An event is queued whenever either side is non-empty, without comparing
					// contents, so an unchanged non-empty selection still queues one. The second
					// element is the live SelectedCells collection, not a copy.
					if (oldSelectedCells.Count != 0 || this.SelectedCells.Count != 0)
						this.EventList.Add(new Pair(GridSelectionProps.SelectedCells, new Pair(oldSelectedCells, this.SelectedCells)));
				}
			}
			else if (!this._hasBeenReset && index == 6)
			{
				if (value is object[])
				{
					SelectedRowCollection oldSelectedRows = new SelectedRowCollection(this.Grid);

					int i = 0;
					foreach (GridRecord record in this.SelectedRows)
					{
						if (record != null)
							oldSelectedRows.Add(record);
						else
							oldSelectedRows.Add((Dictionary<string, object>)this.SelectedRows.GetIDPair(i));

						i++;
					}

					this.SelectedRows.Clear();

					object[] data = (object[])value;

					// Each posted row entry is read as an id pair dictionary and converted back
					// from the client form when the grid has a date data key.
					foreach (object d in data)
					{
						IDPair rowIdPair = new IDPair(d as Dictionary<string, object>);

						if (this.Grid.HasDateDataKey)
							rowIdPair = this.Grid.FixIdPairFromClient(rowIdPair) as IDPair;

						this.SelectedRows.Add((Dictionary<string, object>)rowIdPair);
					}

					if (oldSelectedRows.Count != 0 || this.SelectedRows.Count != 0)
						this.EventList.Add(new Pair(GridSelectionProps.SelectedRows, new Pair(oldSelectedRows, this.SelectedRows)));
				}
			}
			else if (!this._hasBeenReset && index == 7)
			{
				if (value is object[])
				{
					SelectedColumnCollection oldSelectedColumns = new SelectedColumnCollection(this.Grid);

					foreach (ControlDataField column in this.SelectedColumns)
					{
						oldSelectedColumns.Add(column);
					}

					this.SelectedColumns.Clear();

					object[] data = (object[])value;

					foreach (object d in data)
					{
						int columnIndex = int.Parse(d.ToString());

						// Indexes outside 0 to Fields.Count-1 are ignored. For example, 5 with
						// five fields is skipped.
						if (columnIndex >= 0 && columnIndex < this.Grid.Fields.Count)
						{
							ControlDataField dataField = this.Grid.Fields[columnIndex];
							if (dataField != null)
								this.SelectedColumns.Add(dataField);
						}
					}

					if (oldSelectedColumns.Count != 0 || this.SelectedColumns.Count != 0)
						this.EventList.Add(new Pair(GridSelectionProps.SelectedColumns, new Pair(oldSelectedColumns, this.SelectedColumns)));
				}
			}
			else
				base.LoadPositionalProperty(index, value);
		}

		/// <summary>
		/// Gets the client-side event object for setting and associating client-side event
		/// handlers.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		public SelectionClientEvents SelectionClientEvents
		{
			get
			{
				// CreateClientEvents below supplies a SelectionClientEvents, so this cast returns
				// that instance.
				return base.ClientEvents as SelectionClientEvents;
			}
		}

		/// <summary>
		/// Exposes the AutoPostBackFlags for indicting whether events should cause an automatic postback from the client.
		/// </summary>
		[LocalizedDescription("LD_P_SelectionAutoPostBackFlags")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SelectionAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (this._selectionAutoPostBackFlags == null)
				{
					// Created on first read with the current tracking state, so a read during
					// tracking starts tracking the flags too.
					this._selectionAutoPostBackFlags = new SelectionAutoPostBackFlags(this.IsTrackingViewState);

				}

				return this._selectionAutoPostBackFlags;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			// The flags are serialized only after they were created and report a non-empty state.
			return this._selectionAutoPostBackFlags != null
				&& !this._selectionAutoPostBackFlags.IsEmpty;
		}

		#region Protected Overrides
		/// <summary>
		/// Called by the Grid object to create a client side event object
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new SelectionClientEvents(this.Grid, this, this.IsTrackingViewState);
		}
		#endregion //Protected Overrides

		#region Events and event handling
		/// <summary>
		/// Fires when the cell selection has changed.
		/// </summary>
		public event SelectedCellEventHandler CellSelectionChanged
		{
			// Handlers are stored on the grid, not on this behavior. The On* methods below read
			// them back from GridEvents by id.
			add { this.Grid.CellSelectionChanged += value; }
			remove { this.Grid.CellSelectionChanged -= value; }

		}

		/// <summary>
		/// Fires when the row selection has changed.
		/// </summary>
		public event SelectedRowEventHandler RowSelectionChanged
		{
			add { this.Grid.RowSelectionChanged += value; }
			remove { this.Grid.RowSelectionChanged -= value; }
		}

		/// <summary>
		/// Fires when the column selection has changed.
		/// </summary>
		public event SelectedColumnEventHandler ColumnSelectionChanged
		{
			add { this.Grid.ColumnSelectionChanged += value; }
			remove { this.Grid.ColumnSelectionChanged -= value; }
		}

		/// <summary>
		/// Raises the cell selection change event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnCellSelectionChanged(SelectedCellEventArgs e)
		{
			// The event is raised with the grid as sender. A missing handler is simply skipped.
			SelectedCellEventHandler cellSelectionEvent = this.Grid.GridEvents[WebDataGrid.EventCellSelectionChangedID] as SelectedCellEventHandler;
			if (null != cellSelectionEvent) cellSelectionEvent(this.Grid, e);
		}

		/// <summary>
		/// Raises the row selection change event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnRowSelectionChanged(SelectedRowEventArgs e)
		{
			SelectedRowEventHandler rowSelectionEvent = this.Grid.GridEvents[WebDataGrid.EventRowSelectionChangedID] as SelectedRowEventHandler;
			if (null != rowSelectionEvent) rowSelectionEvent(this.Grid, e);
		}

		/// <summary>
		/// Raises the column selection change event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnColumnSelectionChanged(SelectedColumnEventArgs e)
		{
			SelectedColumnEventHandler columnSelectionEvent = this.Grid.GridEvents[WebDataGrid.EventColumnSelectionChangedID] as SelectedColumnEventHandler;
			if (null != columnSelectionEvent) columnSelectionEvent(this.Grid, e);
		}
		#endregion //Events and event handling
		#region RaiseServerEvents(internal)
		/// <summary>
		/// Raises server events.
		/// </summary>
		protected internal override void RaiseServerEvents()
		{
			// Replays EventList in the order LoadPositionalProperty queued it. Each entry's First
			// is a GridSelectionProps value and its Second is Pair(old, new); other property types
			// fall through the switch.
			base.RaiseServerEvents();

			foreach (Pair selectProp in this.EventList)
			{
				GridSelectionProps propType = (GridSelectionProps)selectProp.First;
				switch (propType)
				{
					case GridSelectionProps.SelectedCells:
						Pair cells = (Pair)selectProp.Second;
						this.OnCellSelectionChanged(new SelectedCellEventArgs(cells.First as SelectedCellCollection, cells.Second as SelectedCellCollection));
						break;
					case GridSelectionProps.SelectedRows:
						Pair rows = (Pair)selectProp.Second;
						this.OnRowSelectionChanged(new SelectedRowEventArgs(rows.First as SelectedRowCollection, rows.Second as SelectedRowCollection));
						break;
					case GridSelectionProps.SelectedColumns:
						Pair columns = (Pair)selectProp.Second;
						this.OnColumnSelectionChanged(new SelectedColumnEventArgs(columns.First as SelectedColumnCollection, columns.Second as SelectedColumnCollection));
						break;
				}
			}
		}
		#endregion RaiseServerEvents(internal)
		#region CopyTo
		/// <summary>
		/// Used to copy the properties of this ObjectBase derived instance to another.
		/// </summary>
		/// <param name="obj">The instance to which to copy the properties.</param>
		public override void CopyTo(ObjectBase obj)
		{
			// The cast throws InvalidCastException when obj is not a Selection. Grid handlers are
			// copied only when both grids exist, and AddHandler combines them with any handlers
			// the target grid already has.
			base.CopyTo(obj);
			Selection selection = (Selection)obj;
			if (selection.Grid != null && this.Grid != null)
			{
				if (this.Grid.GridEvents[WebDataGrid.EventCellSelectionChangedID] != null)
					selection.Grid.GridEvents.AddHandler(WebDataGrid.EventCellSelectionChangedID, this.Grid.GridEvents[WebDataGrid.EventCellSelectionChangedID]);
				if (this.Grid.GridEvents[WebDataGrid.EventRowSelectionChangedID] != null)
					selection.Grid.GridEvents.AddHandler(WebDataGrid.EventRowSelectionChangedID, this.Grid.GridEvents[WebDataGrid.EventRowSelectionChangedID]);
				if (this.Grid.GridEvents[WebDataGrid.EventColumnSelectionChangedID] != null)
					selection.Grid.GridEvents.AddHandler(WebDataGrid.EventColumnSelectionChangedID, this.Grid.GridEvents[WebDataGrid.EventColumnSelectionChangedID]);
			}

			if (this._selectionAutoPostBackFlags != null)
				this._selectionAutoPostBackFlags.CopyTo(selection.AutoPostBackFlags);
		}
		#endregion

		#region ISupportPersistence Members

		/// <summary>
		/// Gets container for control properties which need to be saved in response
		/// to user actions.
		/// </summary>
		/// <returns>Control state data object.</returns>
		public ControlData SaveSettings()
		{
			// Starts from the default persisted data for this behavior and appends three
			// properties. SelectedCells holds [column key, row DataKey] pairs, SelectedColumns a
			// string array of field keys, and SelectedRows the row DataKeys. Null entries are
			// skipped, and null is returned when the manager produces no data.
			PersistenceManager pm = PersistenceManager.GetInstance();

			ControlData out_data = pm.SaveControlByDefault(this, BehaviorName);

			if (null != out_data)
			{
				ArrayList dataCells = new ArrayList();

				if (null != this._selectedCells)
				{
					foreach (GridRecordItem item in this._selectedCells)
					{
						if (null != item)
						{
							dataCells.Add(
								new object[2] { item.Column.Key, item.Row.DataKey });
						}
					}
				}

				PropertyData selectedCells = new PropertyData();
				selectedCells.Name = "SelectedCells";
				selectedCells.Value = dataCells.ToArray();
				out_data.Properties.Add(selectedCells);

				ArrayList dataColumns = new ArrayList();

				if (null != this._selectedColumns)
				{
					foreach (GridField field in this._selectedColumns)
					{
						if (null != field)
						{
							dataColumns.Add(field.Key);
						}
					}
				}

				PropertyData selectedColumns = new PropertyData();
				selectedColumns.Name = "SelectedColumns";
				// ToArray(typeof(string)) produces a real string[], which LoadSettings reads back
				// with "as string[]". A non-string key would make ToArray throw
				// InvalidCastException.
				selectedColumns.Value = dataColumns.ToArray(typeof(string)) as string[];
				out_data.Properties.Add(selectedColumns);

				ArrayList dataRows = new ArrayList();

				if (null != this._selectedRows)
				{
					foreach (GridRecord record in this._selectedRows)
					{
						if (null != record)
						{
							dataRows.Add(record.DataKey);
						}
					}
				}

				PropertyData selectedRows = new PropertyData();
				selectedRows.Name = "SelectedRows";
				selectedRows.Value = dataRows.ToArray();
				out_data.Properties.Add(selectedRows);

				return out_data;
			}

			return null;
		}

		/// <summary>
		/// Loads the state of the control from storage.
		/// </summary>
		/// <param name="data">The saved state of the control.</param>
		public void LoadSettings(ControlData data)
		{
			// Applies the default data first, then rebuilds rows, cells and columns in that order.
			// A property missing from data leaves its collection as it was. A present property
			// clears the collection first, and entries that no longer resolve against the current
			// rows or fields are dropped.
			if (null == data) return;

			PersistenceManager pm = PersistenceManager.GetInstance();

			pm.LoadControl(this, data);

			PropertyData prop = data.Properties.Find(delegate(PropertyData propData)
				{
					return propData.Name == "SelectedRows";
				}
			);

			if (null != prop)
			{
				this.SelectedRows.Clear();

				object[] items = prop.Value as object[];

				if (null != items && items.Length > 0)
				{
					foreach (object arrayObj in items)
					{
						object[] arr = arrayObj as object[];
						// Each row entry is treated as an object[] key and resolved through
						// Grid.Rows.FromKey, so only rows the grid currently holds are restored.
						GridRecord selRecord = this.Grid.Rows.FromKey(arr);
						if (null != selRecord)
						{
							this.SelectedRows.Add(selRecord);
						}
					}
				}
			}

			prop = data.Properties.Find(delegate(PropertyData propData)
				{
					return propData.Name == "SelectedCells";
				}
			);

			if (null != prop)
			{
				this.SelectedCells.Clear();

				object[] cells = prop.Value as object[];
				if (null != cells && cells.Length > 0)
				{
					foreach (object arrayObj in cells)
					{
						// The entry is cast directly to [string column key, object[] row key], so
						// an entry of another shape throws InvalidCastException. The cell is found
						// by key within the resolved row's items.
						object[] arr = (object[])arrayObj;
						string columnKey = (string)arr[0];
						object[] rowKey = (object[])arr[1];

						GridRecord selRecord = this.Grid.Rows.FromKey(rowKey);
						if (null != selRecord)
						{
							GridRecordItem recordItem = selRecord.Items.FindItemByKey(columnKey);
							if (null != recordItem)
							{
								this.SelectedCells.Add(recordItem);
							}
						}
					}
				}
			}

			prop = data.Properties.Find(delegate(PropertyData propData)
				{
					return propData.Name == "SelectedColumns";
				}
			);

			if (null != prop)
			{
				this.SelectedColumns.Clear();

				string[] columns = prop.Value as string[];

				if (null != columns && columns.Length > 0)
				{
					foreach (string key in columns)
					{
						// The key must resolve in Grid.Fields to a GridField; any other field type
						// or an unknown key is skipped.
						GridField field = this.Grid.Fields.FromKey(key) as GridField;
						if (null != field)
						{
							this.SelectedColumns.Add(field);
						}
					}
				}
			}
		}

		#endregion
	}
}
