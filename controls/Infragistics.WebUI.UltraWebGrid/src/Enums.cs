// Grid enumerations named by the UltraWebGrid, WebCombo and ExcelExport code; only the values the code names.
namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Default and NotSet are both 0, so they are the same value and a 0 may print as either name;
	/// No is 1 and Yes is 2.
	/// </summary>
	public enum ShowFilterString { Default = 0, NotSet = 0, No, Yes }
	public enum ShowMarginInfo { NotSet, No, Yes }
	public enum ViewType { Flat, Hierarchical, OutlookGroupBy }
	public enum SortingAlgorithm { Default, QuickSort }
	public enum SelectType { NotSet, None, Single, Extended }
	public enum CellTitleMode { NotSet, Always, OnOverflow, Never }
	/// <summary>
	/// Default and NotSet are both 0, so Top is 1 and Bottom is 2.
	/// </summary>
	public enum RowLocation { Default = 0, NotSet = 0, Top, Bottom }
	/// <summary>
	/// Default and NotSet share 0, so the values run No 1, OnClient 2 and OnServer 3.
	/// </summary>
	public enum RowFiltering { Default = 0, NotSet = 0, No, OnClient, OnServer }
	public enum RowFilterMode { Default = 0, NotSet = 0, AllRowsInBand, SiblingRowsOnly }
	public enum HeaderClickAction { NotSet, Select, SortSingle, SortMulti }
	public enum FilterUIType { Default = 0, HeaderIcons, FilterRow }
	/// <summary>
	/// Default and NotSet share 0; OnEnterKey is 1 and the last member is 3.
	/// </summary>
	public enum FilterEvaluationTrigger { Default = 0, NotSet = 0, OnEnterKey, OnLeaveCell, OnEnterKeyOrLeaveCell }
	public enum FilterComparisonType { Default = 0, CaseInsensitive, CaseSensitive }
	public enum CellClickAction { NotSet, Edit, CellSelect, RowSelect }
	/// <summary>
	/// Values run from 0 (Auto) to 3.
	/// </summary>
	public enum BrowserTarget { Auto, UpLevel, DownLevel, IE9 }
	public enum AllowSizing { NotSet, Free, Fixed }
	public enum AllowDelete { NotSet, Yes, No }
	public enum AddNewRowVisible { NotSet, No, Yes }
	public enum AddNewRowView { NotSet, Top, Bottom }
	public enum XmlLoadOnDemandType { None, Synchronous, Asynchronous, Accumulative, XmlAccumulative, Virtual }
	public enum UltraGridLines { NotSet, None, Horizontal, Vertical, Both }
	public enum TabDirection { LeftToRight, TopToBottom, RightToLeft, BottomToTop }
	/// <summary>
	/// None and No are both 0, so Header is 1, Footer 2 and HeaderAndFooter 3.
	/// </summary>
	public enum StationaryMargins { None, No = 0, Header, Footer, HeaderAndFooter }
	public enum ScrollBarView { Both, Horizontal, Vertical }
	public enum ScrollBar { Auto, Always, Never }
	public enum RowSelectors { NotSet, Yes, No }
	public enum RowNumbering { NotSet, None, ByDataIsland, ByBandLevel, Continuous }
	/// <summary>
	/// NotSet and No are both 0, so the count starts again after No: Nothing is 1 and
	/// PrintingFriendly 5.
	/// </summary>
	public enum ReadOnly { NotSet, No = 0, Nothing, LevelZero, LevelOne, LevelTwo, PrintingFriendly }
	public enum LoadOnDemand { NotSet, None, Automatic, Manual, Xml, XmlOnClient }
	public enum IndentationType { NotSet, Indented, Flat }
	public enum GroupByColumnsHidden { NotSet, Yes, No }
	public enum FixedHeaderIndicator { NotSet, Default, Button, None }
	public enum FixedColumnScrollType { Pixel, Column }
	public enum Expandable { NotSet, Yes, No }
	public enum BoxLocation { Top, Bottom }
	public enum BorderCollapse { NotSet, Collapse, Separate }
	public enum AllowUpdate { NotSet, Yes, No, RowTemplateOnly }
	public enum AllowSorting { NotSet, Yes, No, OnClient }
	public enum AllowColumnMoving { NotSet, None, OnClient, OnServer }
	public enum AllowAddNew { NotSet, Yes, No }
	public enum AddNewBoxView { Full, Compact }
	/// <summary>
	/// Auto and AutoFit are both 0, and Fixed is 1.
	/// </summary>
	public enum TableLayout { Auto, AutoFit = 0, Fixed }
	/// <summary>
	/// GridWebAgent.GetStyleClassString turns a defined role number into its name and uses that
	/// name as the end of a css class, so renaming a member changes the class it produces, and
	/// reordering members changes which name a number gives (Header is 5 here).
	/// </summary>
	public enum GridStyleRole { None, Control, Item, ItemCell, Alt, Header, HeaderCol, HeaderColAnchor, Footer, FooterCol, Sel, SelGrp, SelHeader, Edit, ExpArea, GrpItem, GroupBandLabel, GroupByBox, Label, AddNewBox, AddNewBtn, DropDown, DropDownSel, FilterDropDown, FilterOperandButton, FilterOperandDropDown, FormulaError, FormulaFooterError, FxdCell, FxdFooter, FxdHeader, PageCurrent, PageLink, PagerArea, ActiveBorderLeft, ActiveBorderRight, ActiveBorderTopBottom }
}
namespace Infragistics.WebUI.UltraWebGrid
{
	public enum ColumnType { NotSet, CheckBox, Button, DropDownList, HyperLink, Template, Custom }
	public enum Case { NoChange, LowerCase, UpperCase }
	public enum CellMultiline { NotSet, No, Yes }
}
