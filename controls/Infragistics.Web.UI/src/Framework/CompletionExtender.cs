using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;

namespace Infragistics.Web.UI.Framework {
    /// <summary>
    /// Used to HTTP MODULE to compress response of specified ContentType-s
    /// </summary>
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public sealed class Compression : System.Web.IHttpModule
    {
        #region Constants

        /// <summary>
        /// Requests whose content type starts with this or with the JSON type are the only ones
        /// compressed.
        /// </summary>
        const string CONTENT_TYPE_FORM_URL_ENCODED = "application/x-www-form-urlencoded";
        const string CONTENT_TYPE_JSON = "application/json";
        const string ACCEPT_ENCODING = "Accept-Encoding";
        const string CONTENT_ENCODING = "Content-Encoding";
        const string COMPRESSION_GZIP = "gzip";
        const string COMPRESSION_DEFLATE = "deflate";
        /// <summary>
        /// A request is treated as AJAX only when this header is present; its value is never read.
        /// </summary>
        const string AJAX_HEADER = "X-AJAX";
        const string BROWSER_IE = "IE";
        const int IE_VER_6 = 6;
        const string MODULE_NAME = "IG Compression Http Module";

        #endregion

        #region IHttpModule Members

        public void Dispose()
        {
        }

        public void Init(System.Web.HttpApplication context)
        {            
            // The same handler is hooked to three pipeline events, so CompressResponse can run up
            // to three times per request; the IsCompressed flag keeps the filter from being
            // wrapped again.
            context.AcquireRequestState += new EventHandler(AppEventHandler);
            context.PostAcquireRequestState += new EventHandler(AppEventHandler);
            context.PreRequestHandlerExecute += new EventHandler(AppEventHandler);
        }

        #endregion

        #region private properties

        /// <summary>
        /// Kept in HttpContext.Items so the flag lives for one request only and is shared by every
        /// event this module handles for it.
        /// </summary>
        private bool IsCompressed
        {
            get
            {
                object isCompressed = System.Web.HttpContext.Current.Items["IsCompressed"];
                return isCompressed != null && (bool)isCompressed;
            }
            set
            {
                System.Web.HttpContext.Current.Items["IsCompressed"] = value;
            }
        }

        private bool IsAjax()
        {
            return System.Web.HttpContext.Current.Request.Headers[AJAX_HEADER] != null;
        }

        #endregion

        #region private methods

        private void CompressResponse(System.Web.HttpApplication app)
        {
            if (app == null)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}] HttpApplication is null. The response is not compressed.", MODULE_NAME));
                return;
            }

            // A request that already raised an error is left uncompressed, so any error page goes
            // out as plain text.
            if (app.Server.GetLastError() != null)
            {
                app.Context.Trace.Write(string.Format("[{0}] Server.GetLastError() is {1}", MODULE_NAME, app.Server.GetLastError().ToString()));
                return;
            }

            System.Web.HttpRequest request = app.Request;
            System.Web.HttpResponse response = app.Response;
            string contentType = request.ContentType;

            if (this.HasDataForCompression(request))
            {
                string acceptEncoding = request.Headers[ACCEPT_ENCODING];

                if (!string.IsNullOrEmpty(acceptEncoding))
                {
                    string compressionApplied = string.Empty;

                    // Deflate wins when the client accepts both encodings. The check is a
                    // substring match on the header, so a quality value of zero still counts as
                    // accepted.
                    if (acceptEncoding.Contains(COMPRESSION_DEFLATE) && response.Filter.CanWrite)
                    {
                        response.Filter = new System.IO.Compression.DeflateStream(response.Filter, System.IO.Compression.CompressionMode.Compress);
                        compressionApplied = COMPRESSION_DEFLATE;
                    }
                    else if (acceptEncoding.Contains(COMPRESSION_GZIP) && response.Filter.CanWrite)
                    {
                        response.Filter = new System.IO.Compression.GZipStream(response.Filter, System.IO.Compression.CompressionMode.Compress);
                        compressionApplied = COMPRESSION_GZIP;
                    }

                    // Whenever a filter is installed the Content-Encoding header is sent and
                    // IsCompressed is set, so a later event does not wrap the filter again.
                    if (!string.IsNullOrEmpty(compressionApplied))
                    {
                        response.AddHeader(CONTENT_ENCODING, compressionApplied);
                        app.Context.Trace.Write(string.Format("[{0}] Compression used: {1}", MODULE_NAME, compressionApplied));
                        IsCompressed = true;
                    }
                    else if (string.IsNullOrEmpty(compressionApplied))
                    {
                        app.Context.Trace.Warn(string.Format("[{0}] Unsupported compression used.", MODULE_NAME));
                    }
                }
            }
        }

        private bool HasDataForCompression(System.Web.HttpRequest request)
        {
            // ContentType is read without a null check. A GET with no body gives an empty string,
            // which matches neither prefix, so nothing is compressed.
            return !IsCompressed && IsBrowserCompressionSupported(request.Browser) && IsAjax() &&
                ( request.ContentType.StartsWith(CONTENT_TYPE_FORM_URL_ENCODED) || request.ContentType.StartsWith(CONTENT_TYPE_JSON));
        }

        private bool IsBrowserCompressionSupported(System.Web.HttpBrowserCapabilities browser)
        {
            // Any IE with major version 6 or lower is excluded; every other browser passes.
            return (browser.IsBrowser(BROWSER_IE) && browser.MajorVersion > IE_VER_6) || !browser.IsBrowser(BROWSER_IE);
        }

        #endregion

        #region event handlers

        void AppEventHandler(object sender, EventArgs args)
        {            
            // If the sender is not an HttpApplication the cast yields null and CompressResponse
            // only writes a trace line.
            System.Web.HttpApplication app = sender as System.Web.HttpApplication;

            this.CompressResponse(app);
        }
        
        #endregion
    }

    /// <summary>
    /// Event arguments class used for passing arguments that are specified for client-side event handler.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ClientSideEventArgumentsAttribute : Attribute
    {
        private string[] arguments;
        /// <summary>
        /// Initializes a new instance of the <typeparamref name="ClientSideEventArgumentsAttribute"/> class.
        /// </summary>
        /// <param name="args">The predefined arguments of the client event</param>
        public ClientSideEventArgumentsAttribute(params string[] args)
        {
            // The array is stored as given, so an attribute with no arguments holds an empty
            // array.
            arguments = args;
        }

        // Called with types in place of type names by some client events; a type stands for its full name.
        public ClientSideEventArgumentsAttribute(string name1, Type type1, string name2, Type type2)
            : this(name1, type1 == null ? null : type1.FullName, name2, type2 == null ? null : type2.FullName)
        {
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        public string[] Arguments
        {
            get
            {
                return arguments;
            }
        }
    }

    /// <summary>
    /// Specifies if switching to DesignView is allowed whenever the decorated property is changed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SwitchToDesignViewAttribute : Attribute
    {
        /// <summary>
        /// Defaults to true, but the only constructor always overwrites it.
        /// </summary>
        private bool allow = true;
        /// <summary>
        /// Initializes a new instance of the <typeparamref name="SwitchToDesignViewAttribute"/> class.
        /// </summary>
        /// <param name="automatically">Specifies the initial value of <paramref name="IsAllowed"/> property.</param>
        public SwitchToDesignViewAttribute(bool automatically)
        {
            allow = automatically;
        }

        /// <summary>
        /// Determines if the designer should switch to DesignView after each change of the decorated property.
        /// </summary>
        public bool IsAllowed
        {
            get
            {
                return allow;
            }
            set
            {
                allow = value;
            }
        }
    }



}
