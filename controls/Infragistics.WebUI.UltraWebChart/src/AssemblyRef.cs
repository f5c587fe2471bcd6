using System;

namespace Infragistics.WebUI.UltraWebChart
{
	/// <summary>
	/// AssemblyRef contains constants which reference assembly-related information.
	/// </summary>
	internal class AssemblyRef
	{
		/// <summary>
		/// Appended to both design assembly names below so each forms a full strong name. The
		/// "v11.1" in those names is written separately, so changing the version here means
		/// updating them to match, or the design types will not load.
		/// </summary>
		private const string AssemblyVersionString = "Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// The prefix of the assembly name.
		/// </summary>
		internal const string AssemblyNamePrefix = "Infragistics";

		/// <summary>
		/// A string which identifies a type declared in the common design dll.
		/// </summary>
		public const string CommonDesignDll = AssemblyNamePrefix + ".WebUI.Design.v11.1, " + AssemblyVersionString;
		/// <summary>
		/// A string which identifies a type declared in the chart design dll.
		/// </summary>
		public const string ChartDesignDll = AssemblyNamePrefix + ".WebUI.UltraChart.v11.1.Design, " + AssemblyVersionString;
	}
}
