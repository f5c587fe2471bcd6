namespace Infragistics.UltraChart.Resources
{
	/// <summary>
	/// AssemblyReferences contains constants which reference assembly-related information.
	/// </summary>
	internal class AssemblyRef
	{
		/// <summary>
		/// The base name of the referenced resource
		/// </summary>
		public const string BaseResourceName = "Infragistics.WebUI.UltraWebChart.ChartCore.Strings";
	}
}
