using Infragistics.UltraChart.Render.ActiveImage;
using Infragistics.UltraChart.Support;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Render.ActiveImage
{
}
