namespace Infragistics.UltraChart.Resources.Appearance
{
	using System.ComponentModel;

	/// <summary>
	/// This class is a placeholder for object that are not intended to be created on the web page.
	/// </summary>
	[ EditorBrowsable( EditorBrowsableState.Never )
	, Browsable( false )
	, ToolboxItem( false ) ]
	internal class _PlaceHolder : System.Web.UI.Control
	{
		/// <summary>
		/// Needs a public parameterless constructor only so the type can be referenced and created
		/// by tooling; it holds no state.
		/// </summary>
		public _PlaceHolder()
		{

		}
	}
}
