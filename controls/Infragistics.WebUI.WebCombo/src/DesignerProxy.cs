using Infragistics.WebUI.Resources;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// CLASS INTENDED FOR DESIGN ONLY. This class is used in designer environment to make a reference obsolete with the Browsable attribute as false preventing an exception to be thrown if the component
	/// is deserialized and the referenced type is missing.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
	public static class DesignerProxy
	{
		/// <summary>
		/// CLASS INTENDED FOR DESIGN ONLY. This class is used with the designer proxy class which is designed to fail gracefully if there isn't a reference to the Web Grid assembly.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
		public static class WebCombo
		{
			/// <summary>
			/// CLASS INTENDED FOR DESIGN ONLY. This class is used with the designer proxy class which is designed to fail gracefully if there isn't a reference to the Web Grid assembly.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
			public static Infragistics.WebUI.UltraWebGrid.UltraWebGrid GetGrid(Infragistics.WebUI.WebCombo.WebCombo webCombo)
			{
				// This reads the combo's grid through rp. The method is the only way into it from
				// here, so designer code that binds through this proxy avoids a direct type
				// reference to the grid.
				return webCombo.rp.grid;
			}
		}
	}
}
