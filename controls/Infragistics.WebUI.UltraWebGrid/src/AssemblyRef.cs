/*
 * Supplies compile-time assembly names, such as the one the ButtonStyle Editor attribute in
 * AddNewBox builds on, each ending in one shared identity suffix.
 */
using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	class AssemblyRef
	{
		/// <summary>
		/// Being const, each concatenation below becomes a literal that attributes can use.
		/// </summary>
		const string AssemblyVersionString = "Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string Design = "Infragistics.WebUI.Design.v11.1, " + AssemblyRef.AssemblyVersionString;
		public const string Designer = "Infragistics.WebUI.UltraWebGrid.v11.1.Design, " + AssemblyRef.AssemblyVersionString;
		public const string BaseResourceName = "Infragistics.WebUI.UltraWebGrid.Strings";

		public const string FormulaBuilderDesign = "Infragistics.WebUI.UltraWebCalcManager.v11.1.Design, " + AssemblyRef.AssemblyVersionString;
	}
}
