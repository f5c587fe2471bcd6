// Application styling of the Infragistics.WebUI.* controls: the application-wide settings (style set
// path and name), the catalog of each control's style sheet and class prefix, and the WebAgent that
// a control uses to resolve and register its style set.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.Shared.AppStyling;

namespace Infragistics.WebUI.Shared.AppStyling
{
    /// <summary>Application-wide app styling settings (set in global.asax).</summary>
    public class AppStylingManager
    {
        private static readonly AppStylingManager settings = new AppStylingManager();

        public static AppStylingManager Settings { get { return settings; } }

        public bool EnableAppStyling { get; set; }

        public string StyleSetPath { get; set; } = "~/ig_res/";

        public string StyleSetName { get; set; } = "Default";
    }

    /// <summary>Style sheet file and CSS class prefix of one control in a style set.</summary>
    public class AppStyleInfo
    {
        public AppStyleInfo(string name, string cssFileName, string cssPrefix)
        {
            Name = name; CssFileName = cssFileName; CssPrefix = cssPrefix;
        }

        public string Name { get; private set; }
        public string CssFileName { get; private set; }
        public string CssPrefix { get; private set; }
    }

    /// <summary>Names of the controls in the style info catalog.</summary>
    public static class StyleInfoNames
    {
        public const string WebSpellChecker = "WebSpellChecker";
        public const string Combo = "WebCombo";
        public const string Grid = "WebGrid";
        public const string Tab = "WebTab";
        public const string Toolbar = "WebToolbar";
        public const string HtmlEditor = "WebHtmlEditor";
        public const string NavBar = "WebNavBar";
        public const string Chart = "WebChart";
    }

    /// <summary>Looks up the style info of a control by name.</summary>
    public static class StyleInfoCatalog
    {
        private static readonly Dictionary<string, AppStyleInfo> infos = new Dictionary<string, AppStyleInfo>(StringComparer.OrdinalIgnoreCase)
        {
            { StyleInfoNames.WebSpellChecker, new AppStyleInfo(StyleInfoNames.WebSpellChecker, "ig_spellcheckerdialog.css", "igspell_") },
            { StyleInfoNames.Combo, new AppStyleInfo(StyleInfoNames.Combo, "ig_webcombo.css", "igcmb_") },
            { StyleInfoNames.Grid, new AppStyleInfo(StyleInfoNames.Grid, "ig_webgrid.css", "igtbl_") },
            { StyleInfoNames.Tab, new AppStyleInfo(StyleInfoNames.Tab, "ig_webtab.css", "igtab_") },
            { StyleInfoNames.Toolbar, new AppStyleInfo(StyleInfoNames.Toolbar, "ig_webtoolbar.css", "igtb_") },
            { StyleInfoNames.HtmlEditor, new AppStyleInfo(StyleInfoNames.HtmlEditor, "ig_htmleditor.css", "igedit_") },
            { StyleInfoNames.NavBar, new AppStyleInfo(StyleInfoNames.NavBar, "ig_webnavbar.css", "ignb_") },
            { StyleInfoNames.Chart, new AppStyleInfo(StyleInfoNames.Chart, "ig_webchart.css", "igchart_") },
        };

        public static AppStyleInfo GetAppStyleInfo(string name)
        {
            AppStyleInfo info;
            if (name != null && infos.TryGetValue(name, out info))
                return info;
            string lower = (name ?? string.Empty).ToLowerInvariant();
            return new AppStyleInfo(name, "ig_" + lower + ".css", "ig" + lower + "_");
        }
    }
}

namespace Infragistics.WebUI.Shared
{
    /// <summary>
    /// Does the app styling work of one control: resolves whether styling is on, the style set path
    /// and name, image urls within the style set, and links the control's style sheet into the page.
    /// </summary>
    public class WebAgent
    {
        private Control owner;
        private AppStyleInfo styleInfo;
        private bool? designEnable;
        private string designSetName, designSetPath;
        private bool registered;

        public WebAgent(Control owner, string styleInfoName)
        {
            this.owner = owner;
            this.styleInfo = StyleInfoCatalog.GetAppStyleInfo(styleInfoName);
        }

        public AppStyleInfo StyleInfo { get { return styleInfo; } }

        private IProvideAppStyling Styled { get { return owner as IProvideAppStyling; } }

        public bool EnableAppStylingResolved
        {
            get
            {
                if (designEnable.HasValue) return designEnable.Value;
                IProvideAppStyling s = Styled;
                if (s != null && s.EnableAppStyling != DefaultableBoolean.NotSet)
                    return s.EnableAppStyling == DefaultableBoolean.True;
                return AppStylingManager.Settings.EnableAppStyling;
            }
        }

        public string StyleSetNameResolved
        {
            get
            {
                if (!string.IsNullOrEmpty(designSetName)) return designSetName;
                IProvideAppStyling s = Styled;
                if (s != null && !string.IsNullOrEmpty(s.StyleSetName)) return s.StyleSetName;
                return AppStylingManager.Settings.StyleSetName;
            }
        }

        /// <summary>The client url of the folder holding the style sets, without a trailing slash.</summary>
        public string StyleSetPathResolved
        {
            get
            {
                string path = designSetPath;
                IProvideAppStyling s = Styled;
                if (string.IsNullOrEmpty(path) && s != null) path = s.StyleSetPath;
                if (string.IsNullOrEmpty(path)) path = AppStylingManager.Settings.StyleSetPath;
                if (string.IsNullOrEmpty(path)) return string.Empty;
                path = Util.ClientScript.ResolveUrl(path, owner);
                return path.TrimEnd('/');
            }
        }

        /// <summary>The image folder of the current style set.</summary>
        public string ImageDirectoryResolved()
        {
            return StyleSetPathResolved + "/" + StyleSetNameResolved + "/images/";
        }

        public string ResolveImageUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            if (url[0] == '~' || url[0] == '/' || url.Contains("://"))
                return Util.ClientScript.ResolveUrl(url, owner);
            return ImageDirectoryResolved() + url.Replace('\\', '/');
        }

        /// <summary>The CSS class of a style role: the control's class prefix and the role name.</summary>
        public string GetStyleClassString(object role)
        {
            return styleInfo.CssPrefix + Convert.ToString(role, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Gives a style the class of its role when app styling is on and no class was set.</summary>
        public void InitializeStyleRole(System.Web.UI.WebControls.Style style, object role)
        {
            if (style != null && EnableAppStylingResolved && string.IsNullOrEmpty(style.CssClass))
                style.CssClass = GetStyleClassString(role);
        }

        public void HandleDesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath)
        {
            designEnable = enableAppStyling;
            designSetName = styleSetName;
            designSetPath = styleSetPath;
        }

        public void HandleAppStylingOnInit(Control control)
        {
            if (control != null) owner = control;
        }

        public void HandleAppStylingInitializeStyles() { }

        /// <summary>Links the control's style sheet of the current style set into the page header.</summary>
        public void HandleAppStylingPreRender()
        {
            if (registered || !EnableAppStylingResolved || owner == null || owner.Page == null) return;
            Page page = owner.Page;
            string href = StyleSetPathResolved + "/" + StyleSetNameResolved + "/" + styleInfo.CssFileName;
            string key = "igAppStyle_" + href;
            if (page.Header != null)
            {
                if (page.Items[key] == null)
                {
                    HtmlLink link = new HtmlLink();
                    link.Href = href;
                    link.Attributes["type"] = "text/css";
                    link.Attributes["rel"] = "stylesheet";
                    page.Header.Controls.Add(link);
                    page.Items[key] = true;
                }
            }
            else if (!page.ClientScript.IsClientScriptBlockRegistered(typeof(WebAgent), key))
                page.ClientScript.RegisterClientScriptBlock(typeof(WebAgent), key, "<link href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\" type=\"text/css\" rel=\"stylesheet\" />", false);
            registered = true;
        }

        public HtmlTextWriter HandleInitRender(HtmlTextWriter writer)
        {
            return writer;
        }

        public void HandleAppStylingRender(HtmlTextWriter writer) { }

        public void HandlePostRender() { }
    }
}
