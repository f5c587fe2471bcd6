/*
 * A grid-specific AJAX response type that adds nothing to CustomAJAXResponse.
 */
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public class GridResponseObject: CustomAJAXResponse
    {
    }
}
