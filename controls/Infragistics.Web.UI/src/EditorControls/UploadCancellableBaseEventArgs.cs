/*
 * Adds cancellation through CancelEventArgs.Cancel, plus a handler-supplied ServerMessage, to the
 * same read-only file details that UploadBaseEventArgs offers. The details are not stored twice:
 * the constructor wraps the UploadInfo in an UploadBaseEventArgs, and each getter forwards to it,
 * so the null handling and fallback values come from that class. Cancel and ServerMessage only
 * record the handler's choice here; acting on them is up to whoever raised the event.
 */
using System;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Base class used when we want to provide the functionality to cancel the opperations.
	/// </summary>
	public class UploadCancellableBaseEventArgs : System.ComponentModel.CancelEventArgs, IUploadEventArgs
    {
		/// <summary>
		/// This represents the actual file being uploaded on the server side.
		/// </summary>
		protected UploadInfo _fileInfo;
		/// <summary>
		/// This is the base eventsarg instance, to be used to easily get all needed properties.
		/// </summary>
		protected UploadBaseEventArgs _baseEventArgs;

		/// <summary>
		/// Indicates the file size of the item in bytes.
		/// </summary>
		public Int64 FileSize
		{
			get
			{
				// Even with a null UploadInfo this returns a fallback, because the wrapper is
				// always created in the constructor.
				return this._baseEventArgs.FileSize;
			}
		}

		/// <summary>
		/// Indicates the upload status of the item at the time when the event has been raised.
		/// </summary>
		public UploadStatus FileStatus
		{
			get
			{
				return this._baseEventArgs.FileStatus;
			}
		}

		/// <summary>
		/// Indicates the name of the file being uploaded. Note: this isn't the name of a temporary file from which the data is being read.
		/// </summary>
		public String FileName
		{
			get
			{
				return this._baseEventArgs.FileName;
			}
		}

		/// <summary>
		/// Indicates the folder path if the 'UploadSettings.FileSaveTypeStream' property is set to 'FileSaveType.FileStream', which is default. If that is the case, actual file is already present at the target.
		/// </summary>
		public String FolderPath
		{
			get
			{
				return this._baseEventArgs.FolderPath;
			}
		}

        #region MimeType

        /// <summary>
        /// Indicates the MimeType of the actual file for upload. It is resolved internaly, does not relates to the ContentType of HTTP header.
        /// </summary>
        public String MimeType
        {
            get
            {
                return this._baseEventArgs.MimeType;
            }
        } 
        #endregion // MimeType
        #region ServerMessage

        /// <summary>
        /// A custom message to be transferred to the JavaScript handler.
        /// </summary>
        public String ServerMessage
		{
			get { return this._serverMessage; }
			// Starts empty. UploadInfo keeps its own ServerMessage, and this class copies nothing
			// between the two.
			set { this._serverMessage = value; }
        }
        /// <summary>
        /// Backing field for the property
        /// </summary>
        protected String _serverMessage = String.Empty;
        #endregion // ServerMessage

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fi"></param>
        public UploadCancellableBaseEventArgs(UploadInfo fi)
			: base()
		{
			this._fileInfo = fi;
			// Created once, so the forwarding getters never see a null wrapper.
			this._baseEventArgs = new UploadBaseEventArgs(this._fileInfo);
		} 
		#endregion // Constructor
	}
}
