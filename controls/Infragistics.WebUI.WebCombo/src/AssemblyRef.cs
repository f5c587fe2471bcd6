/*
 * Holds, as compile-time constants, the names used to reach related assemblies and resources by
 * string; three of them join an assembly name to the shared AssemblyVersionString suffix.
 */
using System;

namespace Infragistics.WebUI.WebCombo
{
 
    /// <summary>
    /// This class contains the Design, StyleEditor, and DesignerAssembly
    /// Assembly Qualified Names.
    /// </summary>
    internal class AssemblyRef
    {
		//V=NNN.NNN.NNNNN.NNN, C=neutral, K=7dd5c3163f2cd0cb
		private const string AssemblyVersionString = @"Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string DesignerAssembly = @"Infragistics.WebUI.WebCombo.v11.1.Design, " + AssemblyVersionString;
		public const string GridDesignerAssembly = @"Infragistics.WebUI.UltraWebGrid.v11.1.Design, " + AssemblyVersionString;
		public const string Design = @"Infragistics.WebUI.Design.v11.1, " + AssemblyVersionString;
		/// <summary>
		/// Spells the version suffix out instead of reusing AssemblyVersionString, so a change to
		/// that constant must be repeated here by hand.
		/// </summary>
		public const string StyleEditor = @"Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string AssemblyFileName = "Infragistics.WebUI.WebCombo.v11.1";
		public const string BaseResourceName = "Infragistics.WebUI.WebCombo.Strings";
    }
}
