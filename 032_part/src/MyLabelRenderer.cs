/*
 * Builds chart label text from the first table of a DataSet, either as a column name with its
 * first-row value or as a row's field value with its CountOfOpen figure.
 */
using System;
using System.Collections;
using System.Data;
public class MyLabelRenderer : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataSet _dataSource;
    private string _Fld;

    public MyLabelRenderer(DataSet ds, string strFld)
    {
        _dataSource = ds;
        _Fld = strFld;
    } //MyLabelRenderer()

    public string ToString(Hashtable context)
    {
        // This special field name switches to per-column labels: column 2 named Closed with
        // first-row value 5 gives "Closed (5)", and an out-of-range column gives an empty label.
        if (_Fld == "sys_usernamecolumn")
        {
            int column = (int)context["DATA_COLUMN"];
            if (column < _dataSource.Tables[0].Columns.Count)
            {
                string strLabel = _dataSource.Tables[0].Columns[column].ColumnName + " (" + _dataSource.Tables[0].Rows[0][column].ToString() + ")";
                return strLabel;
            }
            return "";
        }

        // Otherwise the row index picks the row; rows past the table end also yield an empty
        // string.
        int row = (int)context["DATA_ROW"];
        if (row < _dataSource.Tables[0].Rows.Count)
        {
            string strLabel = _dataSource.Tables[0].Rows[row][_Fld].ToString() + " (" + _dataSource.Tables[0].Rows[row]["CountOfOpen"].ToString() + ")";
            return strLabel;
        }
        return "";
    } //ToString()
} //MyLabelRenderer
