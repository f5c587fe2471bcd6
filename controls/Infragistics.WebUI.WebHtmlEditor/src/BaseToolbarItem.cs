using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <summary>
    /// an abstract base class that provides shared functionality for the ToolbarItem
    /// controls that can be used within the <see cref="WebHtmlEditor.Toolbar"/>.
    /// </summary>
    /// <remarks>
    /// Objects that should be added to the list of child controls in the editor should
    /// derive from this class and override members such as <see cref="BaseChildControl.Key"/> 
    /// and <see cref="BaseChildControl.Act"/> to provide domain specific behavior.
    /// </remarks>
    [ToolboxItem(false)]
    public class BaseToolbarItem : BaseChildControl
    {
        /// <summary>
        /// Adds nothing to BaseChildControl. Items share key, action and view-state handling
        /// through the base class.
        /// </summary>
        public BaseToolbarItem() : base( )
        {
        }
	}
}
