/*
 * Builds chart label text from the first table of a DataSet, for a chart that calls ToString with
 * a context of label data. The field name passed to the constructor picks one of two modes. With
 * "sys_usernamecolumn", labels come from columns. With any other field, labels come from rows.
 */
using System;
using System.Web;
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
	}

    public string ToString(Hashtable context)
    {
        // Column mode: the column name plus the first row's value in that column, e.g. a column
        // "Open" at index 2 whose row 0 holds 5 gives "Open (5)".
        if (_Fld == "sys_usernamecolumn")
        {
            int i = (int)context["DATA_COLUMN"];
            if (i < _dataSource.Tables[0].Columns.Count)
            {
                String strLabel = _dataSource.Tables[0].Columns[i].ColumnName + " (" + _dataSource.Tables[0].Rows[0][i].ToString() + ")";
                return strLabel;
            }
            else
            {
                // An index past the last column yields an empty label instead of throwing.
                return "";
            }
        }
        else
        {
            // Row mode: the chosen field plus the "CountOfOpen" value of that row, so the table
            // must contain both columns.
            int i = (int)context["DATA_ROW"];
            if (i < _dataSource.Tables[0].Rows.Count) // not out of range
            {
                String strLabel = _dataSource.Tables[0].Rows[i][_Fld].ToString() + " (" + _dataSource.Tables[0].Rows[i]["CountOfOpen"].ToString() + ")";
                return strLabel;
            }
            else // out of range
            {
                return "";
            }
        }

    }
}
