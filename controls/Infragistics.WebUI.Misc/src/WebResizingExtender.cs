// WebResizingExtender: names the control its user may resize, the client functions called while and
// after resizing, and the CSS class of the resize handle. The control library's client scripts are
// not rebuilt, so it renders only a hidden marker that carries these values for the page's script.
using System;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI
{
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

        [DefaultValue("")]
        public string HandleClass
        {
            get { object o = ViewState["HandleClass"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["HandleClass"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Control target = TargetControlID == "" ? null : (NamingContainer ?? Page).FindControl(TargetControlID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("data-target", target != null ? target.ClientID : TargetControlID);
            writer.AddAttribute("data-handleclass", HandleClass);
            writer.AddAttribute("data-onresize", OnClientResize);
            writer.AddAttribute("data-onresizing", OnClientResizing);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
