using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;
using ComponentType=System.ComponentModel.TypeDescriptor;
using Infragistics.WebUI.WebCombo.Util;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Infragistics-specific Pager class used in paging data displayed within the WebCombo and UltraCombo.
	/// </summary>
	/// <remarks>
	/// <para class="body">Use the Pager class to enable and configure paging behavior for the WebCombo and UltraCombo controls.</para>
	/// </remarks>
	public class Pager : Infragistics.WebUI.UltraWebGrid.Pager
	{
		private WebCombo combo;
		public Pager()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public WebCombo Combo
		{
			get{ return combo; }
			set
			{
				combo = value;
				// Binding to the combo's grid layout gives the base pager its settings; a null
				// combo leaves the old layout in place.
				if (combo != null)
					base.Lo = combo.rp.grid.DisplayLayout;
			}
		}

		public override bool AllowPaging
		{
			// Paging needs XmlHTTP: with no combo or with XmlHTTP off this always reads false,
			// whatever was stored.
			get{ return Combo == null || !Combo.EnableXmlHTTP ? false : base.AllowPaging; }
			set 
			{
				// At design time, turning paging on without XmlHTTP asks the user first; answering
				// No stores nothing.
				if (Combo != null && Combo.IsDesign && !Combo.EnableXmlHTTP && value != false)
				{ // allow paging if xmlHTTP is false.  shows message to ask the user to enable xmlHTTP
					if (MessageBox.Show(SR.GetString("MB_AllowSetProperty_Warning"),
						SR.GetString("MBWebCombo"),
						Infragistics.WebUI.Shared.MessageBoxButtons.YesNo,
						Infragistics.WebUI.Shared.MessageBoxIcon.Exclamation) == DialogResult.Yes)
					{
						Combo.EnableXmlHTTP = true;
						base.AllowPaging = value;
						// Tells the designer the combo changed so the new EnableXmlHTTP value is
						// saved to the page.
						Combo.RaiseComponentChanged(ComponentType.GetProperties(this)["EnableXmlHTTP"],false,true);
					}
				}
				else
				{	//If paging is enabled and TypeAhead is set to Suggest, change it to Extended
					base.AllowPaging = value;
					// Suggest type-ahead does not suit paging here, so turning paging on moves it
					// to Extended and tells the designer.
					if (value && Combo != null && Combo.ComboTypeAhead == TypeAhead.Suggest)
					{
						Combo.ComboTypeAhead = TypeAhead.Extended;
						Combo.RaiseComponentChanged(ComponentType.GetProperties(this)["ComboTypeAhead"],TypeAhead.Suggest,TypeAhead.Extended);
					}
				}
			}
		}
	}
}
