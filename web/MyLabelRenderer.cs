/*
 * Supplies chart label text from the first table of a DataSet: the chart passes a context
 * hashtable to ToString, and the field name given at construction picks per-column or per-row
 * labels.
 */
using System;
using Infragistics.UltraChart.Resources;
using System.Collections;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Layers;
using System.Data;

public class MyLabelRenderer: IRenderLabel
{
    private DataSet _dataSource;
    private string _Fld;

    public MyLabelRenderer(DataSet ds, string strFld)
	{
        _dataSource = ds;
        _Fld = strFld;
	}

    #region IRenderLabel Members
    public string ToString(Hashtable context)
    {
        int dataIndex;

        // Column mode pairs the column name with its first-row value, e.g. column "A" holding 3
        // gives "A (3)".
        if (_Fld == "sys_usernamecolumn")
        {
            dataIndex = (int)context["DATA_COLUMN"];
            if (dataIndex < _dataSource.Tables[0].Columns.Count)
            {
                return _dataSource.Tables[0].Columns[dataIndex].ColumnName + " (" + _dataSource.Tables[0].Rows[0][dataIndex].ToString() + ")";
            }
            else
            {
                return "";
            }
        }
        else
        {
            dataIndex = (int)context["DATA_ROW"];

            // Row mode pairs the named field with CountOfOpen; indexes past the last row give an
            // empty label.
            if (dataIndex < _dataSource.Tables[0].Rows.Count)
            {
                return _dataSource.Tables[0].Rows[dataIndex][_Fld].ToString() + " (" + _dataSource.Tables[0].Rows[dataIndex]["CountOfOpen"].ToString() + ")";
            }
            else
            {
                return "";
            }
        }
    }
    #endregion
}
