using System;
using System.Data;

// The chart label renderer of StatByCom, moved out of StatUserAbsence.aspx.cs (a page of its own).
public class MyLabelRendererStatByCom : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataTable _dt;
    private String _Fld;
    private String _Val;

    public MyLabelRendererStatByCom(DataTable dt, String strFld, String strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public String ToString(System.Collections.Hashtable context)
    {

        int i = (int)context["DATA_ROW"];
        if (i < _dt.Rows.Count)
        {
            return _dt.Rows[i][_Fld].ToString() + " (" + _dt.Rows[i][_Val].ToString() + ")";
        }
        return "";
    }
}
