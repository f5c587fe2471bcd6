/*
 * Exposes one UploadInfo to event handlers as read-only properties. Each getter forwards to the
 * wrapped UploadInfo and falls back to a neutral value when it is null: 0 for size, NoSuchFile for
 * status, empty strings for names and types, and FileError.None for errors. Values are read live,
 * so a handler sees changes made to the UploadInfo after these event args were created.
 */
using System;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Contains event data to be used by the event handler. Contains information
	/// about filename, filesize, filestatus, upload progres status, etc.
	/// </summary>
	public class UploadBaseEventArgs : EventArgs, IUploadEventArgs
	{

		/// <summary>
		/// This class holds all necessary data about the upload progress.
		/// </summary>
		protected UploadInfo _fileInfo;

        #region FileSize

        /// <summary>
        /// Indicates the file size of the item in bytes, as sent in the HTTP request header.
        /// </summary>
        public Int64 FileSize
		{
			get
			{
				if (this._fileInfo != null)
				{
					return this._fileInfo.FileSize;
				}
				return 0;
			}
		} 

        #endregion //FileSize

        #region FileStatus

        /// <summary>
        /// Indicates the current upload status of the file.
        /// </summary>
        public UploadStatus FileStatus
		{
			get
			{
				if (this._fileInfo != null)
				{
					return this._fileInfo.FileStatus;
				}
				// NoSuchFile marks that no UploadInfo was supplied at all, as distinct from
				// RequestProcessor's NotStarted, which means a processor exists but no file has
				// begun.
				return UploadStatus.NoSuchFile;
			}
		} 
        #endregion //FileStatus

        #region FileName

        /// <summary>
        /// Indicates the original name of the uploading file, as posted in the Content-Disposition header.
        /// </summary>
        public String FileName
		{
			get
			{
				if (this._fileInfo != null)
				{
					return this._fileInfo.FileName;
				}
				return String.Empty;
			}
		} 
        #endregion //FileName

        #region FolderPath
        /// <summary>
		/// Indicates the folder path of the already saved file, if the
		/// 'UploadSettings.FileSaveTypeStream' is set to the 'FileStream', which is default.
		/// </summary>
		public String FolderPath
		{
			get
			{
				if (this._fileInfo != null)
				{
					return this._fileInfo.FolderPath;
				}
				return String.Empty;
			}
		} 
        #endregion // FolderPath

        #region FileError

        /// <summary>
        /// Indicates the error state of the file.
        /// </summary>
        public FileError FileError
        {
            get
            {
                if (this._fileInfo != null)
                {
                    // The error may have been set by a handler through UploadInfo.Error, which
                    // also flags the owning RequestProcessor.
                    return this._fileInfo.Error;
                }
                return FileError.None;
            }
        }
        #endregion // FileError

        #region MimeType

        /// <summary>
        /// Indicates the MimeType of the actual file for upload. It is resolved internally, does not relates to the ContentType of HTTP header.
        /// </summary>
        public String MimeType
        {
            get
            {
                if (this._fileInfo != null)
                {
                    return this._fileInfo.MimeType;
                }
                return String.Empty;
            }
        } 
        #endregion // MimeType

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fi"></param>
        public UploadBaseEventArgs(UploadInfo fi) : base()
		{
			// A null fi is accepted; every getter then returns its fallback value.
			this._fileInfo = fi;
		} 
		#endregion // Constructor
	}
}
