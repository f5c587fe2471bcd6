/*
 * Supplies chart labels by returning the chosen field from the row at the chart's DATA_ROW index,
 * or an empty string past the last row.
 */
using System;
using System.Collections;
using System.Data;
using Infragistics.UltraChart.Resources;

public class MyLabelRendererStatSurveyByDate : IRenderLabel
{
	private DataSet _ds;
	private string _Fld;
	public MyLabelRendererStatSurveyByDate(DataSet ds, string strFld)
	{
		_ds = ds;
		_Fld = strFld;
	}
	public string ToString(Hashtable context)
	{
		int iRow = (int)context["DATA_ROW"];
		if (iRow < _ds.Tables[0].Rows.Count)
		{
			return _ds.Tables[0].Rows[iRow][_Fld].ToString();
		}
		return "";
	}
}
