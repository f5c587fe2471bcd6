namespace OpenPOP.MIMEParser 
{
	/// <summary>
	/// The possible importance of a message as specified in RFC2156.
	/// Added for RFC822 support
	/// </summary>
	public enum MessageImportanceType 
	{
		/// <summary>
		/// The message is NORMAL (also the default if not specified)
		/// </summary>
		NORMAL = 3,

		/// <summary>
		/// The message is LOW importance
		/// </summary>
		LOW = 1,

		/// <summary>
		/// The message is HIGH importance
		/// </summary>
		HIGH = 5
	}

}
