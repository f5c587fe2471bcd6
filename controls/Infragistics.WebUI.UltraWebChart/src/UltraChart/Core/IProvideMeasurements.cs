using System;
using System.Drawing;

using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// IProvideMeasurements interface.
	/// </summary>
	public interface IProvideMeasurements
	{
		/// <summary>
		/// DataToPointPlane method.
		/// </summary>
		/// <param name="DataHorzMin">DataHorzMin</param>
		/// <param name="DataHorzMax">DataHorzMax</param>
		/// <param name="DataVertMin">DataVertMin</param>
		/// <param name="DataVertMax">DataVertMax</param>
		/// <param name="leftTop">leftTop</param>
		/// <param name="bottomRight">bottomRight</param>
		/// <param name="d_h">d_h</param>
		/// <param name="d_v">d_v</param>
		Point DataToPointPlane(
			double DataHorzMin,
			double DataHorzMax,
			double DataVertMin,
			double DataVertMax,
			Point leftTop,
			Point bottomRight,
			double d_h,
			double d_v
			);
		
		/// <summary>
		/// DataToPointVertical method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="p1">p1</param>
		/// <param name="p2">p2</param>
		/// <param name="d_i">d_i</param>
		Point DataToPointVertical(
			double DataMin,
			double DataMax,
			Point p1,
			Point p2,
			double d_i
			);
	
		/// <summary>
		/// DataToPointHorizontal method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="p1">p1</param>
		/// <param name="p2">p2</param>
		/// <param name="d_i">d_i</param>
		Point DataToPointHorizontal(
			double DataMin,
			double DataMax,
			Point p1,
			Point p2,
			double d_i
			);

		/// <summary>
		/// DataToPointPlaneF method.
		/// </summary>
		/// <param name="DataHorzMin">DataHorzMin</param>
		/// <param name="DataHorzMax">DataHorzMax</param>
		/// <param name="DataVertMin">DataVertMin</param>
		/// <param name="DataVertMax">DataVertMax</param>
		/// <param name="leftTop">leftTop</param>
		/// <param name="bottomRight">bottomRight</param>
		/// <param name="d_h">d_h</param>
		/// <param name="d_v">d_v</param>
		PointF DataToPointPlaneF(
			double DataHorzMin,
			double DataHorzMax,
			double DataVertMin,
			double DataVertMax,
			Point leftTop,
			Point bottomRight,
			double d_h,
			double d_v
			);
		
		/// <summary>
		/// DataToPointVerticalF method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="p1">p1</param>
		/// <param name="p2">p2</param>
		/// <param name="d_i">d_i</param>
		PointF DataToPointVerticalF(
			double DataMin,
			double DataMax,
			PointF p1,
			PointF p2,
			double d_i
			);
	
		/// <summary>
		/// DataToPointHorizontalF method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="p1">p1</param>
		/// <param name="p2">p2</param>
		/// <param name="d_i">d_i</param>
		PointF DataToPointHorizontalF(
			double DataMin,
			double DataMax,
			PointF p1,
			PointF p2,
			double d_i
			);
		
		/// <summary>
		/// DataToDouble method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="p1">p1</param>
		/// <param name="p2">p2</param>
		/// <param name="d_i">d_i</param>
		double DataToDouble (
			double DataMin,
			double DataMax,
			double p1,
			double p2,
			double d_i
			);

		/// <summary>
		/// angularToCartesian method.
		/// </summary>
		/// <param name="center">center</param>
		/// <param name="radius">radius</param>
		/// <param name="theta">theta</param>
		Point angularToCartesian(
			Point center,
			double radius,
			double theta
			);

		/// <summary>
		/// angularToCartesianReverse method.
		/// </summary>
		/// <param name="center">center</param>
		/// <param name="radius">radius</param>
		/// <param name="theta">theta</param>
		Point angularToCartesianReverse(
			Point center,
			double radius,
			double theta
			);
	
		/// <summary>
		/// DataToAngle method.
		/// </summary>
		/// <param name="DataMin">DataMin</param>
		/// <param name="DataMax">DataMax</param>
		/// <param name="thetaMin">thetaMin</param>
		/// <param name="thetaMax">thetaMax</param>
		/// <param name="d_i">d_i</param>
		double DataToAngle(
			double DataMin,
			double DataMax,
			double thetaMin,
			double thetaMax,
			double d_i);
		
		/// <summary>
		/// SetDataItem method.
		/// </summary>
		/// <param name="itemCount">itemCount</param>
		/// <param name="inSetCount">inSetCount</param>
		/// <param name="interSeriesSpacing">interSeriesSpacing</param>
		/// <param name="interBarSpacing">interBarSpacing</param>
		/// <param name="totalWidth">totalWidth</param>
		/// <param name="item_i">item_i</param>
		int SetDataItem(int itemCount,
			int inSetCount,
			int interSeriesSpacing,
			int interBarSpacing,
			int totalWidth,
			int item_i);
	
		/// <summary>
		/// SetDataSet method.
		/// </summary>
		/// <param name="itemCount">itemCount</param>
		/// <param name="inSetCount">inSetCount</param>
		/// <param name="interSeriesSpacing">interSeriesSpacing</param>
		/// <param name="interBarSpacing">interBarSpacing</param>
		/// <param name="totalWidth">totalWidth</param>
		/// <param name="item_i">item_i</param>
		int SetDataSet(int itemCount,
			int inSetCount,
			int interSeriesSpacing,
			int interBarSpacing,
			int totalWidth,
			int item_i);

		/// <summary>
		/// SetDataItemWidth method.
		/// </summary>
		/// <param name="itemCount">itemCount</param>
		/// <param name="inSetCount">inSetCount</param>
		/// <param name="interSeriesSpacing">interSeriesSpacing</param>
		/// <param name="interBarSpacing">interBarSpacing</param>
		/// <param name="totalWidth">totalWidth</param>
		double SetDataItemWidth(int itemCount,
			int inSetCount,
			int interSeriesSpacing,
			int interBarSpacing,
			int totalWidth);
		
		/// <summary>
		/// Maps d_i from the startDate to endDate span onto a length of totalWidth.
		/// </summary>
		float DateDataDate(System.DateTime  startDate,
			System.DateTime  endDate,
			float totalWidth,
			System.DateTime d_i);

		/// <summary>
		/// Interpolates between startColor and endColor by where val lies between DataMin and
		/// DataMax; note DataMax comes before DataMin here, unlike the other methods.
		/// </summary>
		Color Data2Color(  Color startColor,
			Color endColor,
			double DataMax,
			double DataMin,
			double val);
	}
}
