/*
 * Supplies chart label text by reading one column of the first table in a dataset, at the data row
 * index the chart passes in its label context.
 */
using System;
using System.Data;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Resources;
using System.Collections;

public class MyLabelRendererStatSurveyByDate : IRenderLabel
{
    DataSet _ds;
    string _Fld;

    public MyLabelRendererStatSurveyByDate(DataSet ds, string strFld)
    {
        _ds = ds;
        _Fld = strFld;
    }

    #region IRenderLabel Members

    public string ToString(Hashtable context)
    {
        int iRowIdx = (int)context["DATA_ROW"];
        // A row index past the end of the table gives an empty label instead of throwing.
        if (iRowIdx >= _ds.Tables[0].Rows.Count) return ""; 
        
        string sText = _ds.Tables[0].Rows[iRowIdx][_Fld].ToString();
        return sText;              

    }
    #endregion
}
