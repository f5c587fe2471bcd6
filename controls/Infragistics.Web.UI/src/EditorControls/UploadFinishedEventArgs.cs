namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Contains arguments for the event raised when the file has been fully posted,
	/// and finished writing.
	/// </summary>
	public class UploadFinishedEventArgs : UploadBaseEventArgs
    {

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fi"></param>
        public UploadFinishedEventArgs(UploadInfo fi)
			: base(fi)
		{
		} 
		#endregion //Constructor
	}
}
