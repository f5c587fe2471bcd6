/*
 * Holds string constants for the grid code: the grid's type name, the resource folder names for
 * its client scripts, and the file name of each client script.
 */
namespace Infragistics.Web.UI.GridControls {
    internal class WebDataGridAssemblyRef {
        internal const string WebDataGridTypeName = "Infragistics.Web.UI.WebDataGrid";
        /// <summary>
        /// Resource folder name for the client scripts; the next constant gives a second folder
        /// named with a _release suffix.
        /// </summary>
        internal const string WebDataGridScriptFolder = "Infragistics.Web.UI.GridControls.WebDataGrid.js";
        internal const string WebDataGridScriptFolder_release = "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf";
        /// <summary>
        /// One script file per client feature, from the base grid and editor providers through
        /// activation, column fixing, moving and resizing, editing, paging, filtering, selection
        /// and sorting, all declared in a single const statement.
        /// </summary>
        internal const string WebDataGridScript = "igWebDataGrid.js",
            WebDataGridBaseScript = "igWebDataGridBase.js", 
			WebDataGridEditorProvidersScript = "igWebDataGridEditorProviders.js", 
			WebDataGridClientBindingScript = "igWebDataGridClientBinding.js",
			WebDataGridActivationScript = "igWebDataGridActivation.js",
			WebDataColumnFixingScript = "igWebDataGridColumnFixing.js",
			WebDataGridColumnMovingScript = "igWebDataGridColumnMoving.js",
            WebDataGridColumnResizingScript = "igWebDataGridColumnResizing.js",
			WebDataGridEditBaseScript = "igWebDataGridEditBase.js",
			WebDataGridRowAddingScript = "igWebDataGridRowAdding.js",
            WebDataGridDeletingScript = "igWebDataGridDeleting.js",
            WebDataGridRowEditingTemplateScript = "igWebDataGridRowEditingTemplate.js",
			WebDataGridEditingScript = "igWebDataGridEditing.js", 
			WebDataGridSummaryRowScript = "igWebDataGridSummaryRow.js",
            WebDataGridVirtualScrollingScript = "igWebDataGridVirtualScrolling.js",
			WebDataCellEditingScript = "igWebDataGridCellEditing.js", 
			WebDataGridFilteringScript = "igWebDataGridFiltering.js",
			WebDataGridPagingScript = "igWebDataGridPaging.js",
			WebDataGridRowSelectorsScript = "igWebDataGridRowSelectors.js",
			WebDataGridSelectionScript = "igWebDataGridSelection.js", 
			WebDataGridSortingScript = "igWebDataGridSorting.js";
    }
}
