using System;
using System.IO;

namespace Infragistics.Web.UI.EditorControls
{
    #region UploadStartingEventArgs Class

    /// <summary>
    /// An event class used for interactions when the upload starts.
    /// </summary>
    public class UploadStartingEventArgs : UploadCancellableBaseEventArgs
    {
        #region Constructors
       
        /// <summary>
        /// Initializes a new instance of the <see cref="UploadStartingEventArgs"/> class.
        /// </summary>
        /// <param name="fi">The fi - UploadInfo with all the information for the uploaded file.</param>
        public UploadStartingEventArgs(UploadInfo fi) : base(fi) {}
        
        #endregion //Constructors
        
        #region Public Properties
        /// <summary>
        /// Returns the full path of the temporary file stored on the server
        /// </summary>
        public string TemporaryFileName
        {
            get
            {
                // Returns an empty string when the args were built without an upload record.
                if (_fileInfo == null)
                {
                    return String.Empty;
                }

                return _fileInfo.TemporaryFileName;
            }
        }
       
        /// <summary>
        /// Returns the Stream of the uploaded file.
        /// </summary>
        public Stream FileStream
        {
            get
            {
                // No null guard here, unlike TemporaryFileName.
                return _fileInfo.FileStream;
            }
        }

        #endregion //Public Properties
    }

    #endregion //UploadStartingEventArgs Class	    
}
