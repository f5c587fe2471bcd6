using System;
using System.Xml.Schema;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;

 namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// <see cref="IProvidePrimitives"/>
	/// </summary>
	public interface IProvidePrimitives
	{
        /// <summary>
        /// <see cref="IProvidePrimitives.GetPrimitiveFromRowColumn(Int32, Int32, Type)"/>
        /// </summary>
	    Infragistics.UltraChart.Core.Primitives.Primitive GetPrimitiveFromRowColumn(int row, int column, System.Type primitiveType);
	}

}
