/*
 * Supplies an ASP.NET control builder whose only override hands child-tag type resolution back to
 * the default ControlBuilder.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebChart;

namespace Infragistics.WebUI.UltraWebChart.WebChartHelper
{
    public class UltraWebChartBuilder : ControlBuilder
    {

        public override Type GetChildControlType(string tagName,           IDictionary attributes)
		{
		   // Nested tags therefore resolve to the same types the stock parser would choose.
		   return base.GetChildControlType(tagName, attributes);
		}
    }
}
