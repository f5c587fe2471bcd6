// WebResizingExtender: lets the user resize a target control by a handle. Its client script is not
// rebuilt here, so it keeps its settings (target, handle class, client handlers) and renders nothing.
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI
{
    public class WebResizingExtender : Control
    {
        [DefaultValue("")]
        public string TargetControlID
        {
            get { object o = ViewState["TargetControlID"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["TargetControlID"] = value; }
        }

        [DefaultValue("")]
        public string HandleClass
        {
            get { object o = ViewState["HandleClass"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["HandleClass"] = value; }
        }

        [DefaultValue("")]
        public string OnClientResize
        {
            get { object o = ViewState["OnClientResize"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResize"] = value; }
        }

        [DefaultValue("")]
        public string OnClientResizing
        {
            get { object o = ViewState["OnClientResizing"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResizing"] = value; }
        }

        protected override void Render(HtmlTextWriter writer) { }
    }
}
