using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.Web.UI.EditorControls;
using System.Xml.Serialization;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
	/// An Editor which uses a WebCurrencyEdit control to edit currency values.
	/// </summary>
    [Obsolete("This class is obsolete. Use the CurrencyEditorProvider instead.")]
    public class WebCurrencyEditProvider : WebNumericEditProvider
	{
		#region Class Specific

		#region Constructor
		/// <summary>
		/// Constructor creates a new instance of a WebCurrencyEdit object.
		/// </summary>
		public WebCurrencyEditProvider()
			: base()
		{			
		}

		/// <summary>
		/// Constructor creates a new instance of a WebCurrencyEdit object and sets the ID property from the argument passed in.
		/// </summary>
		public WebCurrencyEditProvider( string id )
			: base( id )
		{
		}
		#endregion

		#region Properties

		#region Base Class Overrides

		#region Name
		/// <summary>
		/// Changes the client type that TypeName produces to
		/// "Infragistics.WebUI.WebDataInput.WebCurrencyEdit". Range, culture, spin-button settings
		/// and the accepted column types are inherited from the numeric provider.
		/// </summary>
		public override string Name
		{
			get
			{
				return "WebCurrencyEdit"; 
			}
		}
		#endregion //Name

		#endregion //Base Class Overrides

		#endregion //Properties

		#endregion //Class Specific
	}
}
