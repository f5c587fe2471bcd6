using System;

namespace Infragistics.Web.UI.GridControls
{
	#region UnhandledCustomSummaryException

	/// <summary>
	/// The custom summary exception class.
	/// </summary>
	public class UnhandledCustomSummaryException : System.Exception
	{
		private string _columnKey;

		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		/// <param name="message">The message</param>
		/// <param name="columnKey">The column key associated with the exception.</param>
		public UnhandledCustomSummaryException(string message, string columnKey) : base(message)
		{
			// The key identifies which column's custom summary failed.
			_columnKey = columnKey;
		}

		/// <summary>
		/// The column key.
		/// </summary>
		public string ColumnKey
		{
			get
			{
				return _columnKey;
			}
		}
	}
	#endregion //UnhandledCustomSummaryException

	#region UnhandledCalculateSummaryException
	/// <summary>
	/// The exception thrown during a custom calculation event.
	/// </summary>
	public class UnhandledCalculateSummaryException : UnhandledCustomSummaryException
	{
		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		/// <param name="message">The message</param>
		/// <param name="columnKey">The column key associated with the exception.</param>
		public UnhandledCalculateSummaryException(string message, string columnKey)
			: base(message, columnKey)
		{
		}
	}
	#endregion //UnhandledCalculateSummaryException
}
