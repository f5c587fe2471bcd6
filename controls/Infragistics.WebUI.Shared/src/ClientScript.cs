// Url resolution and script/style registration helpers used by the Infragistics.WebUI.* controls.
// The controls' client script files are not part of this build: script includes are registered only
// when the file is present in the site.
using System;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;

namespace Infragistics.WebUI.Shared.Util
{
    public static class ClientScript
    {
        internal const string DefaultImageDirectory = "/ig_common/images/";

        /// <summary>Resolves an application-relative (~) or relative url against the control; other urls are returned as they are.</summary>
        public static string ResolveUrl(string url, Control control)
        {
            if (string.IsNullOrEmpty(url) || url.Contains("://") || url.StartsWith("/"))
                return url;
            if (control != null && (control.Page != null || control.TemplateSourceDirectory.Length > 0))
                return control.ResolveUrl(url);
            if (url.StartsWith("~") && HttpRuntime.AppDomainAppVirtualPath != null)
                return VirtualPathUtility.ToAbsolute(url);
            return url;
        }

        /// <summary>Resolves an image folder (the shared one when none is given) to a client url ending with '/'.</summary>
        public static string ResolveImageDirectory(string imageDirectory, Control control)
        {
            if (string.IsNullOrEmpty(imageDirectory))
                imageDirectory = DefaultImageDirectory;
            return EndWithSlash(ResolveUrl(imageDirectory.Replace('\\', '/'), control));
        }

        /// <summary>Resolves a style sheet folder to a client url ending with '/' (empty stays empty).</summary>
        public static string ResolveCSSDirectory(string cssDirectory, Control control)
        {
            if (string.IsNullOrEmpty(cssDirectory)) return string.Empty;
            return EndWithSlash(ResolveUrl(cssDirectory.Replace('\\', '/'), control));
        }

        private static string EndWithSlash(string s)
        {
            return s.EndsWith("/") ? s : s + "/";
        }

        public static string GetWebResourceUrl(Page page, Type type, string resourceName)
        {
            if (page == null) return string.Empty;
            return page.ClientScript.GetWebResourceUrl(type, resourceName);
        }

        /// <summary>True while the page is answering a client callback.</summary>
        public static bool IsInsideOfCallBack(Control control)
        {
            return control != null && control.Page != null && control.Page.IsCallback;
        }

        /// <summary>Registers a script block of the control with the page.</summary>
        public static void RegisterScriptBlock(Control control, Type type, string key, StringBuilder script, bool addScriptTags, int priority)
        {
            if (control == null || control.Page == null || script == null) return;
            control.Page.ClientScript.RegisterStartupScript(type, key, script.ToString(), addScriptTags);
        }

        /// <summary>Url of the shared script file; registers it when it is present in the site.</summary>
        public static string RegisterCommonScriptResource(Control control, Page page, string userPath)
        {
            string path = string.IsNullOrEmpty(userPath) ? "~/ig_common/scripts/ig_shared.js" : userPath;
            return RegisterInclude(control, page, typeof(ClientScript), "ig_shared.js", path);
        }

        /// <summary>Url of a control's script file (the user's path, else the server folder); registers it when present in the site.</summary>
        public static string ResolveAndRegisterClientScriptInclude(string serverPath, string resourceName, string userPath, string fileName, Control control, string key, Type type)
        {
            string path = userPath;
            if (string.IsNullOrEmpty(path))
                path = (string.IsNullOrEmpty(serverPath) ? "~/ig_common/scripts/" : EndWithSlash(serverPath)) + fileName;
            return RegisterInclude(control, control != null ? control.Page : null, type ?? typeof(ClientScript), key ?? fileName, path);
        }

        private static string RegisterInclude(Control control, Page page, Type type, string key, string path)
        {
            string url = ResolveUrl(path, control);
            if (page != null && !page.ClientScript.IsClientScriptIncludeRegistered(type, key) && ExistsInSite(url))
                page.ClientScript.RegisterClientScriptInclude(type, key, url);
            return url;
        }

        private static bool ExistsInSite(string url)
        {
            try { return HostingEnvironment.IsHosted && System.IO.File.Exists(HostingEnvironment.MapPath(url)); }
            catch (Exception) { return false; }
        }
    }
}
