using System;
using System.Xml.Schema;
using System.Drawing.Drawing2D;

using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Render;
using Infragistics.UltraChart.Util;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.C2D;
using Infragistics.UltraChart.Core.C3D;
using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Util.ChartTransform;
using Infragistics.UltraChart.Util.Data;
using Infragistics.UltraChart.Data.Series;
 namespace Infragistics.UltraChart.Core.Primitives
{
    /// <summary>
    /// PaintCapabilities enumeration.
    /// </summary>
	[FlagsAttribute]
	public enum PCaps
	{
        /// <summary>
        /// None member.
        /// </summary>
		None            = 0x00,
        /// <summary>
        /// HITTEST member.
        /// </summary>
		HitTest         = 0x01,
        /// <summary>
        /// SKIN member.
        /// </summary>
		Skin            = 0x02,
        /// <summary>
        /// TOOLTIP member.
        /// </summary>
		Tooltip         = 0x04,
        /// <summary>
        /// NOFILL member.
        /// </summary>
		NoFill          = 0x08,
        /// <summary>
        /// SkinStrokeOnly.
        /// </summary>
		SkinStrokeOnly  = 0x0A,

        /// <summary>
        /// If a primitive has this bit set of its PCaps, it means that it is part 
        /// of the interaction but is not actually painted, for treemap.
        /// </summary>
		InteractionPrimitive  = 1<<10

	}
}
