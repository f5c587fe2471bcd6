/*
 * Event data for the step after the temporary file is complete but before it is moved to its
 * posted name, adding the temporary name and the stream to the inherited details.
 * TemporaryFileName falls back to an empty string when there is no UploadInfo, while FileStream
 * reads through UploadInfo to its RequestProcessor.
 */
using System;
using System.IO;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Contains arguments for the event raised before the file has been ultimately saved, but
	/// after it has been written to the temporary file.
	/// Exposes all necessary arguments to retrieve the information about the written file,
	/// and to cancel the internal saving mechanism.
	/// </summary>
	public class UploadFinishingEventArgs : UploadCancellableBaseEventArgs
	{

		#region TemporaryFileName
		/// <summary>
		/// Indicates the temporary name of the uploading file.
		/// </summary>
		public String TemporaryFileName
		{
			get
			{
				if (this._fileInfo != null)
				{
					return this._fileInfo.TemporaryFileName;
				}
				return String.Empty;
			}
		} 
		#endregion //TemporaryFileName

		#region FileStream
		/// <summary>
		/// Indicates the temporary file stream to which the file data are written in the temp directory
		/// </summary>
		public Stream FileStream
		{
			// Reads the processor's writer stream at the moment of access, so in memory mode this
			// is where a handler gets the uploaded bytes.
			get { return this._fileInfo.FileStream; }
		} 
		#endregion //FileStream

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fi"></param>
		public UploadFinishingEventArgs(UploadInfo fi)
			: base(fi)
		{
		} 
		#endregion //Constructor
	}
}
