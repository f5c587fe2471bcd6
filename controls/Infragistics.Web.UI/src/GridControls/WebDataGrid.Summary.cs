using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Web.UI.Design.WebControls;
using System.Security.Permissions;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.XPath;

namespace Infragistics.Web.UI.GridControls
{
	#region EventArgs

	#region CustomSummaryEventArgs
	/// <summary>
	/// Event args for custom summary events.
	/// </summary>
	public class CustomSummaryEventArgs : EventArgs
	{
		#region Private members

		private ColumnSummaryInfo _columnSummaryInfo;
		private Summary _summary;
		#endregion //Private members

		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		/// <param name="columnSummaryInfo"></param>
		/// <param name="summary"></param>
		public CustomSummaryEventArgs(ColumnSummaryInfo columnSummaryInfo, Summary summary)
		{
			_columnSummaryInfo = columnSummaryInfo;
			_summary = summary;
		}

		#region Properties

		#region ColumnSummaryInfo

		/// <summary>
		/// Gets the <see cref="ColumnSummaryInfo"/> object for the summary.
		/// </summary>
		public ColumnSummaryInfo ColumnSummaryInfo
		{
			get
			{
				return _columnSummaryInfo;
			}
		}
		#endregion //ColumnSummaryInfo

		#region Summary

		/// <summary>
		/// Property that returns hte Summary object.
		/// </summary>
		public Summary Summary
		{
			get
			{
				return _summary;
			}
		}
		#endregion //Summary

		#endregion //Properties
	}
	#endregion //CustomSummaryEventArgs

	#region SummaryEventArgs
	
	/// <summary>
	/// Event args for the summary event
	/// </summary>
	public class SummaryEventArgs : CustomSummaryEventArgs
	{
		/// <summary>
		/// Set once at construction; handlers can read it but not change it.
		/// </summary>
		private object _summaryValue;

		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		/// <param name="columnSummaryInfo"></param>
		/// <param name="summary"></param>
		/// <param name="summaryValue"></param>
		public SummaryEventArgs(ColumnSummaryInfo columnSummaryInfo, Summary summary, object summaryValue): base(columnSummaryInfo, summary)
		{
			_summaryValue = summaryValue;
		}

		#region Properties

		#region SummaryValue
		/// <summary>
		/// Property returns the summary value being calculated.
		/// </summary>
		public object SummaryValue
		{
			get
			{
				return _summaryValue;
			}
		}
		#endregion //SummaryValue

		#endregion //Properties
	}
	#endregion //SummaryEventArgs

	#endregion //EventArgs
}
