/*
 * Renders a control's markup into a string by pointing an HtmlTextWriter at a StringWriter over a
 * StringBuilder and returning the builder's contents.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web.UI;

namespace Infragistics.Web.UI.GridControls
{
    class TemplateControlRender
    {
        internal string RenderControlToString(Control ctrl)
        {
            StringBuilder sb = new StringBuilder(65536);
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter output = new HtmlTextWriter(sw);
            sb.Remove(0, sb.Length);
            ctrl.RenderControl(output);
            return sb.ToString();
        }
    }
}
