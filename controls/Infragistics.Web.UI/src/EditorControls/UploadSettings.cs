#region Using Directives

using System;
using System.Configuration;
using Infragistics.Web.UI.EditorControls;

#endregion

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Defaults for the upload component, plus reads of the matching appSettings overrides. Each
    /// property reads the configuration again on every access.
    /// </summary>
    static class UploadSettings
    {
        /* The constants below are the default values of the Upload Progress settings */
        public const Int32 MAX_FILESIZE_LIMIT = 4194304;
        
        /// <summary>
        /// Application-relative path. The web application resolves the leading tilde.
        /// </summary>
        public const string FILE_UPLOAD_PATH = "~/Uploads";

        /// <summary>
        /// Default buffer of 16 KB (16384 bytes).
        /// </summary>
        public const Int32 BUFFER_SIZE = 16384;
        
        /// <summary>
        /// An asterisk allows any MIME type. A list of types is joined with the separator below.
        /// </summary>
        public const string ALLOWED_MIME_TYPE = "*";
        public const string ALLOWED_MIME_TYPE_SEPARATOR = "|";

        /* The URL to be used for communication with the client.
         * The client's status requests are redirected to the handler located on {FILE_REQUEST_PATH} */
        public const string FILE_REQUEST_PATH = "ig_fua34sf345sdf13sdf3454erdsf2345asd3425df5235d54df345.aspx";
        
        public const string RESPONSE_CONTENT_TYPE = "application/json";
        
        public const FileSaveType FILE_SAVE_TYPE = FileSaveType.FileStream;

        /// <summary>
        /// Values of the "command" request parameter that UploadStatusHandler recognises.
        /// </summary>
        public struct Commands
        {
            public const string Status = "status";
            
            public const string Cancel = "cancel";

            public const string FileSize = "fileSize";
        }
        
        #region UploadProgress Settings Read From web.
        /// <summary>
        /// Gets the file upload path.
        /// </summary>
        /// <value>The get file upload path.</value>
        public static string GetUploadPath
        {
            get
            {
                string retVal;
                // A key that is present but empty is returned as it is, not replaced by the
                // default.
                if (ConfigurationManager.AppSettings["FileUploadPath"] != null)
                {
                    retVal = ConfigurationManager.AppSettings["FileUploadPath"];
                }
                else
                {
                    retVal = UploadSettings.FILE_UPLOAD_PATH;
                }
                return retVal;
            }
        }
        /// <summary>
        /// Gets the type of the file save.
        /// </summary>
        /// <value>The type of the file save stream.</value>
        public static FileSaveType FileSaveTypeStream
        {
            get
            {
                FileSaveType retVal = UploadSettings.FILE_SAVE_TYPE;
                // Case-insensitive match. Any value other than memorystream or filestream falls
                // back to FileStream.
                if (ConfigurationManager.AppSettings["FileSaveType"] != null)
                {
                    string typeAsString = ConfigurationManager.AppSettings["FileSaveType"].ToLower();
                    if (typeAsString == "memorystream")
                    {
                        retVal = FileSaveType.MemoryStream;
                    }else if (typeAsString == "filestream")
                    {
                        retVal = FileSaveType.FileStream;
                    }
                    else
                    {
                        retVal = UploadSettings.FILE_SAVE_TYPE;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the max file size limit.
        /// </summary>
        /// <value>The get max file size limit.</value>
        public static Int32 GetMaxFileSizeLimit
        {
            get
            {
                // Default is 4194304 bytes (4 MB). A non-integer setting falls back to the
                // default, because TryParse writes 0 when it fails.
                Int32 retVal = MAX_FILESIZE_LIMIT;
                if (ConfigurationManager.AppSettings["maxFileSizeLimit"] != null)
                {
                    if (!Int32.TryParse(ConfigurationManager.AppSettings["maxFileSizeLimit"], out retVal))
                    {
                        retVal = MAX_FILESIZE_LIMIT;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the size of the buffer.
        /// </summary>
        /// <value>The get size of the buffer.</value>
        public static Int32 GetBufferSize
        {
            get
            {
                // The same fallback rule as the size limit. A non-integer setting gives 16384.
                Int32 retVal = BUFFER_SIZE;
                if (ConfigurationManager.AppSettings["bufferSize"] != null)
                {
                    if (!Int32.TryParse(ConfigurationManager.AppSettings["bufferSize"], out retVal))
                    {
                        retVal = BUFFER_SIZE;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the allowed MIME types.
        /// </summary>
        /// <value>The allowed MIME types.</value>
        public static string AllowedMimeTypes
        {
            get
            {
                string retVal = ALLOWED_MIME_TYPE;
                if (ConfigurationManager.AppSettings["allowedMIMEType"] != null)
                {
                    retVal = ConfigurationManager.AppSettings["allowedMIMEType"];
                }
                return retVal;
            }
        }
        #endregion
    }
}
