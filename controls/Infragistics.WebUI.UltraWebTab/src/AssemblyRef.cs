/*
 * Holds assembly-qualified type and assembly names as compile-time constants. Each one is built by
 * appending one shared version, culture and public-key suffix, so all design-time references point
 * at the same build.
 */
namespace Infragistics.WebUI.UltraWebTab
{
	internal class AssemblyRef
	{
		private const string AssemblyVersionString = "Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string Design = "Infragistics.WebUI.Design.v11.1, " + AssemblyRef.AssemblyVersionString;
		public const string Designer = "Infragistics.WebUI.UltraWebTab.Design.UltraTabDesigner, Infragistics.WebUI.UltraWebTab.v11.1.Design, " + AssemblyRef.AssemblyVersionString;
		

		public const string AssemblyFileName = "Infragistics.WebUI.UltraWebTab.v11.1";

		/// <summary>
		/// This chains through Design, so it gets the same suffix without repeating it.
		/// </summary>
		public const string StyleEditor = "Infragistics.WebUI.Design.StyleEditor, " + AssemblyRef.Design;
		public const string BaseResourceName = "Infragistics.WebUI.UltraWebTab.Strings";
	}
}
