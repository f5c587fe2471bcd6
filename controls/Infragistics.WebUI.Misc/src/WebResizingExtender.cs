// WebResizingExtender: lets the user resize its target control by a handle. The client script of the
// control library is not rebuilt, so it keeps its settings and draws nothing of its own.
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI
{
    public class WebResizingExtender : Control
    {
        /// <summary>The ID of the control that is resized.</summary>
        [DefaultValue("")]
        public string TargetControlID
        {
            get { object o = ViewState["TargetControlID"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["TargetControlID"] = value; }
        }

        /// <summary>The CSS class of the resize handle.</summary>
        [DefaultValue("")]
        public string HandleClass
        {
            get { object o = ViewState["HandleClass"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["HandleClass"] = value; }
        }

        /// <summary>The client function called when a resize ends.</summary>
        [DefaultValue("")]
        public string OnClientResize
        {
            get { object o = ViewState["OnClientResize"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResize"] = value; }
        }

        /// <summary>The client function called while resizing.</summary>
        [DefaultValue("")]
        public string OnClientResizing
        {
            get { object o = ViewState["OnClientResizing"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResizing"] = value; }
        }
    }
}
