using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// This class is completely internal to support styles
	/// </summary>
	[ToolboxItem( false )]
	public class RowEditItem : Control, INamingContainer
	{
		UltraGridBand band;
		/// <summary>
		/// The band is kept so that child controls can reach it. This control adds no behavior of
		/// its own.
		/// </summary>
		public RowEditItem( UltraGridBand band )
		{
			this.band = band;		 
		}
	}
}
