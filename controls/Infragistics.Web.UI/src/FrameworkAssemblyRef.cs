/*
 * Holds string constants for resource names, a registry path and a designer type reference, plus a
 * debug flag read from the current HTTP request.
 */
using System;
using System.Web;
using System.Web.UI;


namespace Infragistics.Web.UI
{
    internal class FrameworkAssemblyRef
    {
        public const string BaseResourceName = "Infragistics.Web.UI.Resources.FxStrings;Infragistics.Web.UI.Resources.FxStrings_runtime;Infragistics.Web.UI.Resources.FileUploadStrings;Infragistics.Web.UI.Resources.VideoPlayerStrings;";

        public const string naKeyString = "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR3x";

        public const string ClientSideEventEditor = "Infragistics.Web.UI.jQuery.Design.ClientSideEventEditor, Infragistics.Web.jQuery.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";



        public static bool IsDebug
        {
            get
            {
                var cx = HttpContext.Current;
                // With no current HTTP context the flag reports false rather than dereferencing
                // null.
                if (cx == null) return false;

                return cx.IsDebuggingEnabled;
            }
        }
    }
}
