// Event argument classes of the grids that the grid code raises and handles but the first commit lacks.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>Arguments of InitializeRow: the row just bound.</summary>
	public class RowEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set once by the constructor; with no setter, handlers can read the bound row but cannot
		/// replace it.
		/// </summary>
		private GridRecord _row;

		/// <summary>
		/// The row is stored unchecked, so a null passed here reaches handlers as null.
		/// </summary>
		public RowEventArgs(GridRecord row)
		{
			_row = row;
		}

		public GridRecord Row { get { return _row; } }
	}

	/// <summary>
	/// Same shape as RowEventArgs, but typed to ContainerGridRecord so handlers of hierarchical
	/// rows need no cast.
	/// </summary>
	public class ContainerRowEventArgs : System.EventArgs
	{
		private ContainerGridRecord _row;

		public ContainerRowEventArgs(ContainerGridRecord row)
		{
			_row = row;
		}

		public ContainerGridRecord Row { get { return _row; } }
	}

	/// <summary>
	/// Inherits Cancel from CancelEventArgs; it starts false, so only a handler that sets it to
	/// true marks the action as cancelled.
	/// </summary>
	public class ContainerRowCancelEventArgs : CancelEventArgs
	{
		private ContainerGridRecord _row;

		public ContainerRowCancelEventArgs(ContainerGridRecord row)
		{
			_row = row;
		}

		public ContainerGridRecord Row { get { return _row; } }
	}

	/// <summary>
	/// Carries one row island, held as a ContainerGrid, for events raised per island rather than
	/// per row.
	/// </summary>
	public class RowIslandEventArgs : System.EventArgs
	{
		private ContainerGrid _rowIsland;

		public RowIslandEventArgs(ContainerGrid rowIsland)
		{
			_rowIsland = rowIsland;
		}

		public ContainerGrid RowIsland { get { return _rowIsland; } }
	}

	/// <summary>
	/// Carries the band through the IBand interface, so any band type fits.
	/// </summary>
	public class BandEventArgs : System.EventArgs
	{
		private IBand _band;

		public BandEventArgs(IBand band)
		{
			_band = band;
		}

		public IBand Band { get { return _band; } }
	}

	/// <summary>
	/// Pairs the cell that was active with the one that is active now; both are fixed at
	/// construction and read-only.
	/// </summary>
	public class ActiveCellEventArgs : System.EventArgs
	{
		private GridRecordItem _oldActiveCell;
		private GridRecordItem _currentActiveCell;

		/// <summary>
		/// Neither argument is checked, so either cell may reach handlers as null.
		/// </summary>
		public ActiveCellEventArgs(GridRecordItem oldActiveCell, GridRecordItem currentActiveCell)
		{
			_oldActiveCell = oldActiveCell;
			_currentActiveCell = currentActiveCell;
		}

		public GridRecordItem OldActiveCell { get { return _oldActiveCell; } }
		public GridRecordItem CurrentActiveCell { get { return _currentActiveCell; } }
	}

	/// <summary>
	/// The same before-and-after pairing as ActiveCellEventArgs, for grouped rows instead of cells.
	/// </summary>
	public class ActiveGroupedRowEventArgs : System.EventArgs
	{
		private GroupedRecord _oldActiveGroupedRow;
		private GroupedRecord _currentActiveGroupedRow;

		public ActiveGroupedRowEventArgs(GroupedRecord oldActiveGroupedRow, GroupedRecord currentActiveGroupedRow)
		{
			_oldActiveGroupedRow = oldActiveGroupedRow;
			_currentActiveGroupedRow = currentActiveGroupedRow;
		}

		public GroupedRecord OldActiveGroupedRow { get { return _oldActiveGroupedRow; } }
		public GroupedRecord CurrentActiveGroupedRow { get { return _currentActiveGroupedRow; } }
	}

	/// <summary>
	/// Holds the selected cells before and after a change, as the collections the caller passes in.
	/// </summary>
	public class SelectedCellEventArgs : System.EventArgs
	{
		private SelectedCellCollection _previous;
		private SelectedCellCollection _current;

		/// <summary>
		/// The previous selection comes first and the current one second; swapping them at a call
		/// site would invert what handlers read.
		/// </summary>
		public SelectedCellEventArgs(SelectedCellCollection previousSelectedCells, SelectedCellCollection currentSelectedCells)
		{
			_previous = previousSelectedCells;
			_current = currentSelectedCells;
		}

		public SelectedCellCollection PreviousSelectedCells { get { return _previous; } }
		public SelectedCellCollection CurrentSelectedCells { get { return _current; } }
	}

	/// <summary>
	/// The same before-and-after pairing, for selected rows.
	/// </summary>
	public class SelectedRowEventArgs : System.EventArgs
	{
		private SelectedRowCollection _previous;
		private SelectedRowCollection _current;

		public SelectedRowEventArgs(SelectedRowCollection previousSelectedRows, SelectedRowCollection currentSelectedRows)
		{
			_previous = previousSelectedRows;
			_current = currentSelectedRows;
		}

		public SelectedRowCollection PreviousSelectedRows { get { return _previous; } }
		public SelectedRowCollection CurrentSelectedRows { get { return _current; } }
	}

	/// <summary>
	/// The same before-and-after pairing, for selected columns.
	/// </summary>
	public class SelectedColumnEventArgs : System.EventArgs
	{
		private SelectedColumnCollection _previous;
		private SelectedColumnCollection _current;

		public SelectedColumnEventArgs(SelectedColumnCollection previousSelectedColumns, SelectedColumnCollection currentSelectedColumns)
		{
			_previous = previousSelectedColumns;
			_current = currentSelectedColumns;
		}

		public SelectedColumnCollection PreviousSelectedColumns { get { return _previous; } }
		public SelectedColumnCollection CurrentSelectedColumns { get { return _current; } }
	}

	/// <summary>
	/// Carries the GridField that a column event concerns, fixed at construction.
	/// </summary>
	public class ColumnEventArgs : System.EventArgs
	{
		private GridField _column;

		public ColumnEventArgs(GridField column)
		{
			_column = column;
		}

		public GridField Column { get { return _column; } }
	}

	/// <summary>A command raised by a control inside a grid template.</summary>
	public class HandleCommandEventArgs : CommandEventArgs
	{
		/// <summary>
		/// The object that raised the command, kept apart from the command name and argument held
		/// by the base class.
		/// </summary>
		private object _commandSource;
		private GridRecordItem _item;
		private bool _handled;

		/// <summary>
		/// The base constructor copies CommandName and CommandArgument from the original arguments,
		/// so handlers read them straight off these args.
		/// </summary>
		public HandleCommandEventArgs(object commandSource, CommandEventArgs originalArgs, GridRecordItem item) : base(originalArgs)
		{
			_commandSource = commandSource;
			_item = item;
		}

		public object CommandSource { get { return _commandSource; } }
		public GridRecordItem Item { get { return _item; } }
		/// <summary>
		/// The only writable member; it starts false, and a handler sets it to true to mark the
		/// command as dealt with.
		/// </summary>
		public bool Handled { get { return _handled; } set { _handled = value; } }
	}

	/// <summary>
	/// Carries the grouped row that an event concerns.
	/// </summary>
	public class GroupedRowEventArgs : System.EventArgs
	{
		private GroupedRecord _groupedRow;

		public GroupedRowEventArgs(GroupedRecord groupedRow)
		{
			_groupedRow = groupedRow;
		}

		public GroupedRecord GroupedRow { get { return _groupedRow; } }
	}

	/// <summary>
	/// Reports a group-by change on a band: the band and the kind of change, both read-only.
	/// </summary>
	public class GroupedColumnsChangedEventArgs : System.EventArgs
	{
		private IBand _band;
		private GroupByChangeAction _action;

		public GroupedColumnsChangedEventArgs(IBand band, GroupByChangeAction action)
		{
			_band = band;
			_action = action;
		}

		public IBand Band { get { return _band; } }
		public GroupByChangeAction Action { get { return _action; } }
	}

	/// <summary>
	/// A cancelable group-by change: Cancel comes from CancelEventArgs and starts false.
	/// </summary>
	public class GroupedColumnsChangingEventArgs : CancelEventArgs
	{
		private IBand _band;
		private GroupByChangeAction _action;
		/// <summary>
		/// The array reference is handed out as is, so a handler can change its elements even
		/// though the property has no setter.
		/// </summary>
		private GroupedColumn[] _effectedColumns;
		/// <summary>
		/// The position the change targets; these args only carry it and do not check its range.
		/// </summary>
		private int _newIndex;

		public GroupedColumnsChangingEventArgs(IBand band, GroupByChangeAction action, GroupedColumn[] effectedColumns, int newIndex)
		{
			_band = band;
			_action = action;
			_effectedColumns = effectedColumns;
			_newIndex = newIndex;
		}

		public IBand Band { get { return _band; } }
		public GroupByChangeAction Action { get { return _action; } }
		public GroupedColumn[] EffectedColumns { get { return _effectedColumns; } }
		public int NewIndex { get { return _newIndex; } }
	}

	/// <summary>Arguments of a custom data binding of a grid: a handler may supply the data itself.</summary>
	public class DataBindingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The view being bound, fixed at construction.
		/// </summary>
		private DataSourceObjectView _view;
		/// <summary>
		/// Null until a handler sets it; a handler puts its own data here.
		/// </summary>
		private object _dataSource;
		/// <summary>
		/// Starts at -1, which no real row count takes, so a caller can tell whether a handler set
		/// a count.
		/// </summary>
		private int _rowCount = -1;

		public DataBindingEventArgs(DataSourceObjectView view)
		{
			_view = view;
		}

		public DataSourceObjectView View { get { return _view; } }
		public object DataSource { get { return _dataSource; } set { _dataSource = value; } }
		public int RowCount { get { return _rowCount; } set { _rowCount = value; } }
	}

	/// <summary>
	/// Wraps the data source to bind, with two flags that a handler can raise.
	/// </summary>
	public class DataSourceEventArgs : System.EventArgs
	{
		private object _dataSource;
		/// <summary>
		/// Both flags start false and change only when a handler sets them.
		/// </summary>
		private bool _requireSortableCollection;
		private bool _requireSummary;

		public DataSourceEventArgs(object dataSource)
		{
			_dataSource = dataSource;
		}

		public object DataSource { get { return _dataSource; } }
		public bool RequireSortableCollection { get { return _requireSortableCollection; } set { _requireSortableCollection = value; } }
		public bool RequireSummary { get { return _requireSummary; } set { _requireSummary = value; } }
	}

	/// <summary>
	/// Carries no data beyond the flag below; the constructor takes nothing.
	/// </summary>
	public class RecordUpdatedEventArgs : System.EventArgs
	{
		private bool _forcedDataBound;

		public RecordUpdatedEventArgs() { }

		/// <summary>Set by a listener that needs the grid to bind its rows again after the update.</summary>
		public bool ForcedDataBound { get { return _forcedDataBound; } set { _forcedDataBound = value; } }
	}

	/// <summary>
	/// Lets a handler supply the text shown for a cell value of a field.
	/// </summary>
	public class FormatCellValueEventArgs : System.EventArgs
	{
		private GridField _field;
		private object _value;
		/// <summary>
		/// Null until a handler sets Text.
		/// </summary>
		private string _formattedValue;
		/// <summary>
		/// A plain flag rather than one inherited from CancelEventArgs; it starts false.
		/// </summary>
		private bool _cancel;

		public FormatCellValueEventArgs(GridField field, object value)
		{
			_field = field;
			_value = value;
		}

		public GridField Field { get { return _field; } }
		public object Value { get { return _value; } }
		public string Text { get { return _formattedValue; } set { _formattedValue = value; } }
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	/// <summary>
	/// Exposes the caller's own list, so script references a handler adds land in that list.
	/// </summary>
	public class RegisterScriptsEventArgs : System.EventArgs
	{
		private List<ScriptReference> _scriptReferences;

		public RegisterScriptsEventArgs(List<ScriptReference> scriptReferences)
		{
			_scriptReferences = scriptReferences;
		}

		public List<ScriptReference> ScriptReferences { get { return _scriptReferences; } }
	}

	/// <summary>Arguments carrying the HTML writer (and the XML writer, when rendering through XML).</summary>
	public class RenderEventArgs : System.EventArgs
	{
		private HtmlTextWriter _writer;
		private XmlTextWriter _xmlWriter;

		/// <summary>
		/// Leaves XmlWriter null; only the two-argument constructor sets it.
		/// </summary>
		public RenderEventArgs(HtmlTextWriter writer)
		{
			_writer = writer;
		}

		/// <summary>
		/// Chains to the one-argument constructor for the HTML writer, then adds the XML writer.
		/// </summary>
		public RenderEventArgs(HtmlTextWriter writer, XmlTextWriter xmlWriter) : this(writer)
		{
			_xmlWriter = xmlWriter;
		}

		public HtmlTextWriter Writer { get { return _writer; } }
		public XmlTextWriter XmlWriter { get { return _xmlWriter; } }
	}

	/// <summary>
	/// An HTML writer plus a Cancel flag that starts false.
	/// </summary>
	public class RenderingEventArgs : System.EventArgs
	{
		private HtmlTextWriter _writer;
		private bool _cancel;

		public RenderingEventArgs(HtmlTextWriter writer)
		{
			_writer = writer;
		}

		public HtmlTextWriter Writer { get { return _writer; } }
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	/// <summary>
	/// Carries the HTML writer only.
	/// </summary>
	public class BeforeOuterTableRenderEventArgs : System.EventArgs
	{
		private HtmlTextWriter _writer;

		public BeforeOuterTableRenderEventArgs(HtmlTextWriter writer)
		{
			_writer = writer;
		}

		public HtmlTextWriter Writer { get { return _writer; } }
	}

	/// <summary>Arguments carrying the XML writer of the rendering stylesheet.</summary>
	public class RenderingXslEventArgs : System.EventArgs
	{
		private XmlTextWriter _writer;

		public RenderingXslEventArgs(XmlTextWriter writer)
		{
			_writer = writer;
		}

		public XmlTextWriter Writer { get { return _writer; } }
	}

	/// <summary>
	/// Adds a Cancel flag, starting false, to the writer carried by RenderingXslEventArgs.
	/// </summary>
	public class CancelRenderingXslEventArgs : RenderingXslEventArgs
	{
		private bool _cancel;

		public CancelRenderingXslEventArgs(XmlTextWriter writer) : base(writer) { }

		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	/// <summary>
	/// Adds two CSS class names, both fixed at construction, to the stylesheet writer.
	/// </summary>
	public class RenderingRowSelectorXslEventArgs : RenderingXslEventArgs
	{
		private string _cssClass;
		private string _expansionColumnCss;

		public RenderingRowSelectorXslEventArgs(XmlTextWriter writer, string cssClass, string expansionColumnCss) : base(writer)
		{
			_cssClass = cssClass;
			_expansionColumnCss = expansionColumnCss;
		}

		public string CssClass { get { return _cssClass; } }
		public string ExpansionColumnCss { get { return _expansionColumnCss; } }
	}

	/// <summary>
	/// Not derived from RenderingXslEventArgs despite the similar name, so a handler typed to one
	/// cannot take the other.
	/// </summary>
	public class XslRenderingEventArgs : System.EventArgs
	{
		private XmlTextWriter _writer;
		private bool _cancel;

		public XslRenderingEventArgs(XmlTextWriter writer)
		{
			_writer = writer;
		}

		public XmlTextWriter Writer { get { return _writer; } }
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	public class FilterItemMatchTemplateEventArgs : XslRenderingEventArgs
	{
		/// <summary>
		/// A GridBehaviorEvents.RenderFilterItemXml value passed in by the constructor, carried
		/// alongside the inherited writer.
		/// </summary>
		private GridBehaviorEvents.RenderFilterItemXml _renderFilterItemXml;

		public FilterItemMatchTemplateEventArgs(XmlTextWriter writer, GridBehaviorEvents.RenderFilterItemXml renderFilterItemXml) : base(writer)
		{
			_renderFilterItemXml = renderFilterItemXml;
		}

		public GridBehaviorEvents.RenderFilterItemXml RenderFilterItemXml { get { return _renderFilterItemXml; } }
	}

	/// <summary>
	/// Handlers append to the caller's StringBuilder through StrBuilder; these args hold no text of
	/// their own.
	/// </summary>
	public class StringBuilderEventArgs : System.EventArgs
	{
		private StringBuilder _builder;

		public StringBuilderEventArgs(StringBuilder builder)
		{
			_builder = builder;
		}

		public StringBuilder StrBuilder { get { return _builder; } }
	}

	/// <summary>
	/// The builder of the client row template plus a Cancel flag that starts false.
	/// </summary>
	public class ClientRecordTemplateRenderingEventArgs : System.EventArgs
	{
		private StringBuilder _rowTemplate;
		private bool _cancel;

		public ClientRecordTemplateRenderingEventArgs(StringBuilder rowTemplate)
		{
			_rowTemplate = rowTemplate;
		}

		public StringBuilder RowTemplateBuilder { get { return _rowTemplate; } }
		public bool Cancel { get { return _cancel; } set { _cancel = value; } }
	}

	public class CalculatingProjectedInnerTableWidthEventArgs : System.EventArgs
	{
		/// <summary>
		/// Starts as the default Unit, which is empty, until a handler sets a width.
		/// </summary>
		private Unit _width;

		public CalculatingProjectedInnerTableWidthEventArgs() { }

		/// <summary>The width the inner table of the grid is expected to take.</summary>
		public Unit Width { get { return _width; } set { _width = value; } }
	}

	/// <summary>Stands for the client-side arguments of the ColumnSorted client event.</summary>
	public class SortedEventArgs : System.EventArgs
	{
	}

	/// <summary>
	/// Carries a column span for a handler to adjust.
	/// </summary>
	public class SpanCalculatingEventArgs : System.EventArgs
	{
		private int _span;

		/// <summary>
		/// The span passed in is the starting value; a handler may overwrite it through ColSpan.
		/// </summary>
		public SpanCalculatingEventArgs(int span)
		{
			_span = span;
		}

		public int ColSpan { get { return _span; } set { _span = value; } }
	}
}

namespace Infragistics.Web.UI
{
	/// <summary>Arguments of a click on the check box in a column header.</summary>
	public class HeaderCheckBoxEventArgs : System.EventArgs
	{
		/// <summary>
		/// The column whose header check box was clicked, fixed at construction.
		/// </summary>
		private Infragistics.Web.UI.GridControls.GridField _column;
		/// <summary>
		/// The check box state as passed in, read-only to handlers.
		/// </summary>
		private CheckBoxState _state;

		public HeaderCheckBoxEventArgs(Infragistics.Web.UI.GridControls.GridField column, CheckBoxState state)
		{
			_column = column;
			_state = state;
		}

		public Infragistics.Web.UI.GridControls.GridField Column { get { return _column; } }
		public CheckBoxState State { get { return _state; } }
	}
}
