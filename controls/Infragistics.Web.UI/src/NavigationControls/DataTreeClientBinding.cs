#region Using directives
using Infragistics.Web.UI.Framework;


using System.Web.UI;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Infragistics.Web.UI;
#endregion

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// DataTree Client Binding class.
    /// </summary>
    internal class DataTreeClientBinding : ClientBinding
    {
	}
}
