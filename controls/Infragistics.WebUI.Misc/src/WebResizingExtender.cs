// WebResizingExtender: lets the user resize its target control in the browser. Its client script is
// not part of this build, so it keeps its settings and draws nothing; the target keeps its size.
using System.ComponentModel;
using System.Web.UI;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI
{
    /// <summary>Resizing behaviour attached to another control, named by TargetControlID.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebResizingExtender")]
    [ToolboxData("<{0}:WebResizingExtender runat=server></{0}:WebResizingExtender>")]
    public class WebResizingExtender : Control, IUltraLicensedComponent
    {
        private UltraLicense license;

        public WebResizingExtender()
        {
            license = LicenseManager.Validate(typeof(WebResizingExtender), this) as UltraLicense;
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        [DefaultValue("")]
        public string TargetControlID
        {
            get { object o = ViewState["TargetControlID"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["TargetControlID"] = value; }
        }

        /// <summary>Client function called after a resize.</summary>
        [DefaultValue("")]
        public string OnClientResize
        {
            get { object o = ViewState["OnClientResize"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResize"] = value; }
        }

        /// <summary>Client function called while resizing.</summary>
        [DefaultValue("")]
        public string OnClientResizing
        {
            get { object o = ViewState["OnClientResizing"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["OnClientResizing"] = value; }
        }

        /// <summary>CSS class of the resize handle.</summary>
        [DefaultValue("")]
        public string HandleClass
        {
            get { object o = ViewState["HandleClass"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["HandleClass"] = value; }
        }
    }
}
