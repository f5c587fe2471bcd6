/*
 * Chart label renderer that labels each data row with its first column followed by its second
 * column in parentheses, read from the DataTable given to the constructor.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Web;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Resources;

using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Shared.Styles.Gradients;
using Infragistics.UltraChart.Data.Series;
using iTextSharp.text;
using iTextSharp.text.pdf;

public class MyLabelRendererReportPDF : IRenderLabel
{
    private System.Data.DataTable _dt;
    public MyLabelRendererReportPDF(System.Data.DataTable dt)
    {
        _dt = dt;
    }
    public string ToString(Hashtable context)
    {
        // Get the data row being rendered.
        int iDataRow = (int)context["DATA_ROW"];

        // An index past the table's end gets an empty label; a row holding "North" and 42 gives
        // "North (42)".
        if (iDataRow < _dt.Rows.Count)
        {
            string retVal = _dt.Rows[iDataRow][0].ToString() + " (" + _dt.Rows[iDataRow][1].ToString() + ")";
            return retVal;
        }

        return "";
    }
}
