using System.Drawing;

using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;

 namespace Infragistics.UltraChart.Core.ColorModel
{
	/// <summary>
	/// IColorModel interface.
	/// </summary>
	public interface IColorModel
	{
		/// <summary>
		/// Returns the outline color for a data item.
		/// </summary>
		Color getOutlineColor(int row, int column, double datavalue);

		/// <summary>
		/// Returns the fill color for a data item.
		/// </summary>
		Color getFillColor(int row, int column, double dataValue);

		/// <summary>
		/// Returns the fill pattern for a data item.
		/// </summary>
		int getFillPattern(int row, int column, double dataValue);

		/// <summary>
		/// Returns the alpha level.
		/// </summary>
		byte GetAlpha();

		/// <summary>
		/// Resets the color model.
		/// </summary>
		void ResetColorModel();

		/// <summary>
		/// Sets the data model.
		/// </summary>
		void SetData(IChartData dataModel);

		/// <summary>
		/// Returns the data model.
		/// </summary>
		IChartData GetData();

		/// <summary>
		/// Sets the palette.
		/// </summary>
		void SetPalette(Color[] palette);

		/// <summary>
		/// Returns the palette.
		/// </summary>
		Color[] GetPalette();

		/// <summary>
		/// Returns the paint element for a data item.
		/// </summary>
		PaintElement GetPE(int row, int column, double dataValue);
	}
}
