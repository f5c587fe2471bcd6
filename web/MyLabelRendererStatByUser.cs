/*
 * Builds a chart label for each data row: the context's DATA_ROW index picks a row of the
 * DataTable given at construction, and its two named columns form the label text.
 */
using System;
using System.Data;

public class MyLabelRendererStatByUser : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataTable _dt;
    private string _Fld, _Val;
    public MyLabelRendererStatByUser(DataTable dt, string strFld, string strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public string ToString(System.Collections.Hashtable context)
    {
        int row = (int)context["DATA_ROW"];
        // An index past the table's end gets an empty label; a row with X in the _Fld column and 5
        // in the _Val column reads "X (5)".
        if(row < _dt.Rows.Count)
        {
            string str = _dt.Rows[row][_Fld].ToString() + " (" + _dt.Rows[row][_Val].ToString() + ")";
            return str;
        }
        else
        {
            return "";
        }
    }
}
