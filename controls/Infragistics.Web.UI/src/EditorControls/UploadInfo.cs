/*
 * Holds the progress and outcome of one uploaded file and is shared by the request that writes it,
 * progress queries and server-side event handlers. The constructor fixes the name, size and
 * control id. Bytes uploaded, status, temporary name, folder path, MIME type, message and error
 * are set internally as the upload goes on. The RequestProcessor linked once through
 * SetRequestProcessor lets this object reach back into the running request: setting an error flags
 * it, CancelUpload cancels it, and FileStream reads its writer's stream.
 */
using System;
using System.IO;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// This is a helper class, containing all necessary information about the upload.
	/// It's main purpose is to get the information on a client side upon asynchronous
	/// request for information, and during the call of the upload progress event.
	/// </summary>
	public class UploadInfo
    {
        private Boolean _isServerSideCancelled;
        private Int64 _uploadedBytes;
        private Int64 _fileSize;
        private String _controlId;
        private UploadStatus _status;
        /// <summary>
        /// Null until SetRequestProcessor runs; after that the first processor stays linked.
        /// </summary>
        private RequestProcessor _rp;

		#region Member Variables

        private String _fileName = String.Empty;
        private String _tmpFileName = String.Empty;
        private String _folderPath = String.Empty;
        private String _MimeType = String.Empty;
        private String _serverMessage = String.Empty;
        private FileError _error = FileError.None;

		#endregion Member Variables

		#region Properties

		#region Internal properties

		#region ControlId
		internal String ControlId
		{
			get { return this._controlId; }
		} 
		#endregion //ControlId

		#region ServerMessage
		/// <summary>
		/// Returns the custom message set in server-side event handler - to be rendered client side.
		/// </summary>
		internal String ServerMessage
		{
			get { return this._serverMessage; }
			set { this._serverMessage = value; }
		} 
		#endregion //ServerMessage
		#endregion // Internal properties

		#region Public properties

		#region MimeType
		/// <summary>
		/// Indicates the mime type of the file.
		/// </summary>
		public String MimeType
        {
			get { return this._MimeType; }
			internal set { this._MimeType = value; }
        } 
        #endregion //MimeType

		#region IsServerSideCancelled
		/// <summary>
		/// Indicates if the current item has been cancelled on the server side.
		/// </summary>
		public Boolean IsServerSideCancelled
		{
			get { return this._isServerSideCancelled; }
			internal set { this._isServerSideCancelled = value; }
        } 
        #endregion //IsServerSideCancelled

		#region TemporaryFileName
		/// <summary>
		/// Indicates the temporary name of the uploading file.
		/// </summary>
		public String TemporaryFileName
		{
			get { return this._tmpFileName; }
			internal set { this._tmpFileName = value; }
        }
        #endregion // TemporaryFileName

        #region FolderPath
        /// <summary>
		/// Indicates the folder path of the already saved file, if the
		/// 'UploadSettings.FileSaveTypeStream' is set to the 'FileStream', which is default.
		/// </summary>
		public String FolderPath
		{
			get { return this._folderPath; }
			internal set { this._folderPath = value; }
		} 
        #endregion // FolderPath

        #region UploadedBytes
        /// <summary>
		/// Indicates the amount of data that has been uploaded so far.
		/// </summary>
		public Int64 UploadedBytes
		{
			get { return this._uploadedBytes; }
			internal set { this._uploadedBytes = value; }
        } 
        #endregion // UploadedBytes

        #region FileStatus
        /// <summary>
		/// Indicates the upload status of the file.
		/// </summary>
		public UploadStatus FileStatus
		{
			get { return this._status; }
			internal set { this._status = value; }
        } 
        #endregion // FileStatus

        #region FileName
        /// <summary>
		/// Indicates the original name of the uploading file.
		/// </summary>
		public String FileName
		{
			get { return this._fileName; }
        } 
        #endregion // FileName

        #region Error
        /// <summary>
		/// Indicates the error state of the file.
		/// </summary>
		public FileError Error
		{
			get { return this._error; }
			internal set
            {
				// Any value other than None stops the owning request, since the module checks
				// IsError after every chunk and leaves its read loop. Setting None again does not
				// clear the processor's flag.
				this._error = value;

				// Error occurred in the handler, so we should cancel
				// the current upload if the requestprocessor
				// instance is available, ie the error is on the server.
				if (this._error != FileError.None && this._rp != null)
					this._rp.IsError = true;
			}
        } 
        #endregion // Error

        #region FileSize
		/// <summary>
		/// Indicates the total size of the file.
		/// </summary>
		public Int64 FileSize
		{
			get { return this._fileSize; }
        } 
        #endregion // FileSize

        #region FileStream

        /// <summary>
        /// Indicates the resulting FileStream, if the <see cref="UploadSettings.FileSaveTypeStream"/> is set to
        /// <see cref="FileSaveType.MemoryStream"/>. In any other case, this property returns <c>null</c>.
        /// </summary>
        public Stream FileStream
        {
            // Returns the writer's stream only while the processor still holds its writer; once a
            // file part ends, the processor releases the writer and this returns null.
            get { return this._rp.FileStream; }
        } 
        #endregion // FileStream

		#endregion Public properties

        #endregion Properties

        #region CancelUpload
        /// <summary>
        /// Cancels the current upload.
        /// </summary>
        public void CancelUpload()
        {
            // With no linked processor the call does nothing.
            if (this._rp != null)
            {
                this._rp.CancelUpload();
            }
        } 
        #endregion CancelUpload

        #region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="fileSize"></param>
		/// <param name="uploadedBytes"></param>
		/// <param name="controlId"></param>
		internal UploadInfo(String fileName, Int64 fileSize, Int64 uploadedBytes, String controlId)
		{
			// A non-zero uploadedBytes lets an entry start from a count already reached;
			// RequestProcessor passes its running total here.
			this._uploadedBytes = uploadedBytes;
            this._controlId = controlId;
            this._fileSize = fileSize;
            this._fileName = fileName;
        }
        #endregion Constructor

		#region SetRequestProcessor
		internal void SetRequestProcessor(RequestProcessor rp)
		{
			// Prevent from setting multiple times,
			// because request processor is resolved from HttpModule (OnBeginRequest)
			// and sometimes it occures that another request comes while processing the first
			// so the fileinfo.requestprocessor is changed, while it still should
			// relate to the current request.
			if (this._rp != null)
			{
				// Once a processor is linked, later ones are ignored, so Error and CancelUpload
				// always reach the request that attached first.
				return;
			}
			this._rp = rp;
		} 
		#endregion //SetRequestProcessor
	}
}
