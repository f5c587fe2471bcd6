// Stands in for Telerik.Web.UI's editor modes and toolbar modes. The plain editor draws no toolbar and
// no mode tabs; the modes are kept as settings.
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace Telerik.Web.UI
{
    [Flags]
    public enum EditModes { Design = 1, Html = 2, Preview = 4, All = 7 }

    public enum EditorToolbarMode { Default, Floating, PageTop, ShowOnFocus, RibbonBar, RibbonBarFloating, RibbonBarPageTop, RibbonBarShowOnFocus }

    public partial class RadEditor
    {
        public EditModes EditModes
        {
            get { object o = ViewState["EditModes"]; return o == null ? EditModes.All : (EditModes)o; }
            set { ViewState["EditModes"] = value; }
        }

        public EditorToolbarMode ToolbarMode { get; set; }
        public string OnClientCommandExecuting { get; set; } = "";

        /// <summary>The content as plain text (tags dropped, entities decoded).</summary>
        public string Text { get { return HttpUtility.HtmlDecode(Regex.Replace(Content ?? "", "<[^>]*>", "")); } }

    }
}
