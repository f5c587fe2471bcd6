using System.Web;
using System;

namespace Infragistics.Web.UI.EditorControls
{
    #region UploadStatusHandler Class
    
    /// <summary>
    /// The upload status handler, used to handle ussualy ajax requests to the server through HTTP Handler.
    /// </summary>
    public class UploadStatusHandler : IHttpHandler
    {
        #region IHttpHandler Members

        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
        public void ProcessRequest(HttpContext context)
        {
            // The key and command are read from the query string or the form. A missing or unknown
            // command writes an empty body.
            string key = context.Request["key"] as string;
            string command = context.Request["command"] as string;
            string text = string.Empty;
            UploadProgressManager uploadMgr = UploadProgressManager.Instance;

            switch (command)
            {
                case UploadSettings.Commands.Status:
                    text = uploadMgr.CommandGetStatus(key);
                    break;
                // Cancel replies with an empty body. The client reads the outcome through a later
                // status poll.
                case UploadSettings.Commands.Cancel:
                    uploadMgr.CancelUpload(key);
                    break;
                case UploadSettings.Commands.FileSize:
                    text = uploadMgr.CommandGetFileSize(key);
                    break;
            }
            
            try
            {
                context.Response.ContentType = UploadSettings.RESPONSE_CONTENT_TYPE;
                context.Response.Write(text);
                // Flushing to a disconnected client would throw, so the flush is skipped in that
                // case. Write and flush errors are traced, not rethrown.
                if (context.Response.IsClientConnected)
                {
                    context.Response.Flush();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Exception thrown in Process Request: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.
        /// </returns>
        public bool IsReusable
        {
            get {
                // Not reusable, so ASP.NET creates a new handler for each request. The handler
                // holds no state of its own, only the shared manager.
                return false;
            }
        }

        #endregion
    }

    #endregion //UploadStatusHandler Class    
}
