/*
 * Holds constant names for the captcha control's client script resources: the script file name and
 * two embedded resource folder names.
 */
using System;

namespace Infragistics.Web.UI.EditorControls
{
    internal class WebCaptchaAssemblyRef
    {
		#region Javascript resources (files)

        internal const String WebCaptcha = "igCaptcha.js";

		internal const String WebCaptchaFolder = "Infragistics.Web.UI.EditorControls.WebCaptcha.js";
        internal const String WebCaptchaFolder_release = "Infragistics.Web.UI.EditorControls.WebCaptcha.js_obf";

		#endregion //Javascript resources (files)
	}
}
