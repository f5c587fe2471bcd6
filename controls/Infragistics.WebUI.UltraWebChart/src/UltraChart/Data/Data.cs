// Missing data model of the chart (Infragistics.UltraChart.Data and its sub-namespaces): the table of
// values a chart plots, built from the bound data source (a DataTable, DataView, DataSet or list):
// the first text column gives the row labels, every numeric column is a data column.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Data
{
    /// <summary>The values a chart plots: rows (series labels) by columns (item labels).</summary>
    public interface IChartData
    {
        int GetRowCount();
        int GetColumnCount();
        double GetValue(int row, int column);
        object GetObjectValue(int row, int column);
        string GetRowLabel(int row);
        string GetColumnLabel(int column);
        /// <summary>Index of the data column in the bound source (the DATA_COLUMN of a label context).</summary>
        int GetSourceColumn(int column);
    }

    /// <summary>Placeholder type the designer uses to find this namespace's types.</summary>
    internal class _PlaceHolder : System.Web.UI.Control
    {
    }
}

namespace Infragistics.UltraChart.Data.UltraChartWebControl
{
    using Infragistics.UltraChart.Data;

    /// <summary>The data table a chart plots.</summary>
    [Serializable]
    public class ChartDataTable : IChartData
    {
        /// <summary>
        /// Parallel lists: rowLabels and rows are indexed by row, columnLabels and sourceColumns by
        /// column. Each row is an object[] with one value per column.
        /// </summary>
        private readonly ArrayList rowLabels = new ArrayList(), columnLabels = new ArrayList(), sourceColumns = new ArrayList(), rows = new ArrayList();

        public void AddColumn(string label, int sourceColumn) { columnLabels.Add(label); sourceColumns.Add(sourceColumn); }
        /// <summary>
        /// The array is held as given; a row shorter than the column count reads null past its end.
        /// </summary>
        public void AddRow(string label, object[] values) { rowLabels.Add(label); rows.Add(values); }

        public int GetRowCount() { return rows.Count; }
        public int GetColumnCount() { return columnLabels.Count; }
        public object GetObjectValue(int row, int column)
        {
            // An out-of-range row or column yields null instead of throwing, and GetValue turns
            // that into 0.
            if (row < 0 || row >= rows.Count) return null;
            object[] r = (object[])rows[row];
            return column >= 0 && column < r.Length ? r[column] : null;
        }
        public double GetValue(int row, int column)
        {
            object v = GetObjectValue(row, column);
            // Null and DBNull both read as 0.
            if (v == null || v is DBNull) return 0;
            // The invariant culture makes "1.5" parse the same under every server locale; text
            // that is not a number, or a value that can't convert, gives 0.
            try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); } catch (FormatException) { return 0; } catch (InvalidCastException) { return 0; }
        }
        public string GetRowLabel(int row) { return row >= 0 && row < rowLabels.Count ? (string)rowLabels[row] : string.Empty; }
        public string GetColumnLabel(int column) { return column >= 0 && column < columnLabels.Count ? (string)columnLabels[column] : string.Empty; }
        /// <summary>
        /// Outside the range the column index itself is returned.
        /// </summary>
        public int GetSourceColumn(int column) { return column >= 0 && column < sourceColumns.Count ? (int)sourceColumns[column] : column; }

        /// <summary>The table with rows and columns exchanged.</summary>
        public ChartDataTable Swap()
        {
            ChartDataTable t = new ChartDataTable();
            // Each old row becomes a column, whose source column is the old row index.
            for (int r = 0; r < GetRowCount(); r++) t.AddColumn(GetRowLabel(r), r);
            for (int c = 0; c < GetColumnCount(); c++)
            {
                object[] vals = new object[GetRowCount()];
                // Each old column becomes a row of the old rows' values, e.g. a 2 by 3 table
                // becomes 3 rows of 2 values.
                for (int r = 0; r < vals.Length; r++) vals[r] = GetObjectValue(r, c);
                t.AddRow(GetColumnLabel(c), vals);
            }
            return t;
        }
    }

}

namespace Infragistics.UltraChart.Data.Processing
{
    using Infragistics.UltraChart.Data.UltraChartWebControl;
    using Infragistics.UltraChart.Data;

    /// <summary>Turns a bound data source into the chart's data table.</summary>
    public static class DataProcessor
    {
        private static bool IsNumeric(Type t)
        {
            // A Nullable<int> counts as int.
            t = Nullable.GetUnderlyingType(t) ?? t;
            // Only integer and floating-point type codes count; bool, char, DateTime and string
            // don't.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }

        public static ChartDataTable FromSource(object source, string dataMember)
        {
            if (source == null) return new ChartDataTable();
            if (source is DataSet)
            {
                DataSet ds = (DataSet)source;
                if (ds.Tables.Count == 0) return new ChartDataTable();
                // The table named by DataMember is used if present; otherwise, and for an unknown
                // name, the first table is.
                source = !string.IsNullOrEmpty(dataMember) && ds.Tables.Contains(dataMember) ? ds.Tables[dataMember] : ds.Tables[0];
            }
            // A DataTable is read through its DefaultView, so that view's sort and filter apply.
            if (source is DataTable) return FromView(((DataTable)source).DefaultView);
            if (source is DataView) return FromView((DataView)source);
            // The list is unwrapped and processed again with the same dataMember.
            if (source is IListSource) return FromSource(((IListSource)source).GetList(), dataMember);
            if (source is IEnumerable)
            {
                ArrayList items = new ArrayList();
                // The items are enumerated once into a list, so the first item can be inspected
                // and the count is known.
                foreach (object o in (IEnumerable)source) items.Add(o);
                // Enumerated DataRowViews take their columns from their view's table but keep only
                // these rows, in this order.
                if (items.Count > 0 && items[0] is DataRowView) return FromView(((DataRowView)items[0]).DataView, items);
                ChartDataTable t = new ChartDataTable();
                // The type of the first item decides. A list of numbers becomes one row with one
                // column per item.
                if (items.Count > 0 && items[0] != null && IsNumeric(items[0].GetType()))
                {
                    // A plain list of numbers is one series.
                    for (int i = 0; i < items.Count; i++) t.AddColumn("Item " + (i + 1), i);
                    // E.g. [3, 5] gives columns "Item 1" and "Item 2" and one row "Series 1"
                    // holding 3 and 5.
                    t.AddRow("Series 1", items.ToArray());
                    return t;
                }
                if (items.Count > 0 && items[0] != null)
                {
                    // The properties of the first item are read from every item, so all items need
                    // those properties.
                    PropertyDescriptorCollection props = TypeDescriptor.GetProperties(items[0]);
                    int labelProp = -1;
                    for (int i = 0; i < props.Count; i++)
                    {
                        // The property index is stored as the source column, and the values are
                        // later fetched by that index.
                        if (IsNumeric(props[i].PropertyType)) t.AddColumn(props[i].Name, i);
                        else if (labelProp < 0) labelProp = i;
                    }
                    for (int r = 0; r < items.Count; r++)
                    {
                        object[] vals = new object[t.GetColumnCount()];
                        for (int c = 0; c < vals.Length; c++) vals[c] = props[t.GetSourceColumn(c)].GetValue(items[r]);
                        // The first non-numeric property gives the row label; without one, rows
                        // are named "Row 1", "Row 2" and so on.
                        t.AddRow(labelProp >= 0 ? Convert.ToString(props[labelProp].GetValue(items[r])) : "Row " + (r + 1), vals);
                    }
                }
                // A list that is empty or starts with null gives an empty table.
                return t;
            }
            // A source of any other type gives an empty table.
            return new ChartDataTable();
        }

        private static ChartDataTable FromView(DataView view) { return FromView(view, null); }

        private static ChartDataTable FromView(DataView view, IList rowViews)
        {
            ChartDataTable t = new ChartDataTable();
            DataTable table = view.Table;
            int labelCol = -1;
            foreach (DataColumn col in table.Columns)
            {
                // Numeric columns are taken in ordinal order, and the first non-numeric column
                // becomes the label column.
                if (IsNumeric(col.DataType)) t.AddColumn(col.ColumnName, col.Ordinal);
                else if (labelCol < 0) labelCol = col.Ordinal;
            }
            // The given row views are used when present; otherwise all rows of the view are.
            IList rowsToUse = rowViews ?? (IList)view;
            for (int r = 0; r < rowsToUse.Count; r++)
            {
                DataRowView drv = (DataRowView)rowsToUse[r];
                object[] vals = new object[t.GetColumnCount()];
                // Values are read by column ordinal, e.g. columns Name (string), Q1 (int) and Q2
                // (double) give data columns Q1 and Q2, with rows labelled by Name.
                for (int c = 0; c < vals.Length; c++) vals[c] = drv[t.GetSourceColumn(c)];
                t.AddRow(labelCol >= 0 ? Convert.ToString(drv[labelCol]) : "Row " + (r + 1), vals);
            }
            return t;
        }
    }
}

namespace Infragistics.UltraChart.Data.Series
{
    using Infragistics.UltraChart.Data;

    /// <summary>A labelled point of a series.</summary>
    public interface IDataPoint
    {
        string Label { get; }
        object Value { get; }
    }


    /// <summary>A series of a composite chart: a label and its values.</summary>
    public class NumericSeries
    {
        private readonly ArrayList points = new ArrayList();
        public string Label { get; set; }
        public string Key { get; set; }
        public IList Points { get { return points; } }
    }

    /// <summary>The series of a composite chart.</summary>
    public class SeriesCollection : CollectionBase
    {
        /// <summary>
        /// Optional: when it is set, Add invalidates the component's data-level cache.
        /// </summary>
        private IChartComponent component;
        public SeriesCollection() { }
        public SeriesCollection(IChartComponent component) { this.component = component; }
        public void SetComponent(IChartComponent component) { this.component = component; }
        public NumericSeries this[int index] { get { return (NumericSeries)List[index]; } }
        public int Add(NumericSeries series)
        {
            int i = List.Add(series);
            if (component != null) component.Invalidate(CacheLevel.DataLevelCache);
            return i;
        }
    }
}

namespace Infragistics.UltraChart.Data.Primitives
{
    using Infragistics.UltraChart.Data.Series;

    /// <summary>A labelled value (an IDataPoint) of a series.</summary>
    public class LabelledValue : IDataPoint
    {
        public LabelledValue(string label, object value) { Label = label; Value = value; }
        public string Label { get; private set; }
        public object Value { get; private set; }
    }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    using Infragistics.UltraChart.Data;
    using Infragistics.UltraChart.Data.Processing;
    using Infragistics.UltraChart.Data.UltraChartWebControl;

    /// <summary>The data of a chart: its source, and the table read from it by DataBind.</summary>
    public class DataAppearance : ChartAppearance
    {
        private object dataSource;
        private string dataMember = "";
        private bool swapRowsAndColumns;
        /// <summary>
        /// Replaced only by DataBind or SetTable. Setting DataSource doesn't read it.
        /// </summary>
        private ChartDataTable table = new ChartDataTable();

        public DataAppearance() { }
        public DataAppearance(IChartComponent component) : base(component) { }

        [Browsable(false)]
        public object DataSource { get { return dataSource; } set { dataSource = value; SetDirty(true); } }
        public string DataMember { get { return dataMember; } set { dataMember = value ?? ""; SetDirty(true); } }
        /// <summary>
        /// Unlike the other setters, this one calls UpdateAll.
        /// </summary>
        public bool SwapRowsAndColumns { get { return swapRowsAndColumns; } set { swapRowsAndColumns = value; UpdateAll(true, true); } }
        public bool ZeroAligned { get; set; }

        /// <summary>The table read by the last DataBind (kept in view state by the control).</summary>
        public ChartDataTable GetTable() { return table; }
        /// <summary>
        /// Null becomes an empty table, so GetData never returns null.
        /// </summary>
        public void SetTable(ChartDataTable value) { table = value ?? new ChartDataTable(); }

        /// <summary>Reads the data source into the chart's table.</summary>
        public void DataBind()
        {
            // The whole table is rebuilt from the current source and member.
            table = DataProcessor.FromSource(dataSource, dataMember);
            SetDirty(false);
            // Invalidated only when a component is attached.
            if (component != null) component.Invalidate(CacheLevel.DataLevelCache);
        }

        /// <summary>The table the chart plots (rows and columns swapped when asked).</summary>
        public IChartData GetData() { return swapRowsAndColumns ? (IChartData)table.Swap() : table; }

        /// <summary>
        /// Only the swap flag and a non-empty DataMember count; DataSource is not looked at.
        /// </summary>
        public override bool ShouldSerialize() { return swapRowsAndColumns || dataMember.Length > 0; }
    }
}
