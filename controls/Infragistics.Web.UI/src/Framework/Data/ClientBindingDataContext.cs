using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// This class defines the context for data to be bound on the client.
	/// </summary>
	[PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter))]
	public class ClientBindingDataContext : ObjectBase
	{
		/// <summary>
		/// Default value for the ServiceUri property.
		/// </summary>
		public const string DefaultServiceUri = "";

		/// <summary>
		/// Default value for the OperationName property.
		/// </summary>
		public const string DefaultOperationName = "";

		/// <summary>
		/// Default value for the EnableAutoFetch property.
		/// </summary>
		public const bool DefaultAutoFetch = true;

		/// <summary>
		/// Default value for the FetchParameters property.
		/// </summary>
		public const string DefaultFetchParamters = "";

		/// <summary>
		/// Get/Set the URI that is used for the data service.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBindingDataContext.DefaultServiceUri), LocalizedDescription("ClientBindingDataContext_ServiceUri")]
		public string ServiceUri
		{
			// Slots 1 to 4 hold the four properties, and PropCount below is 5 to match.
			get { return base.GetValue<string>(1, DefaultServiceUri); }
			set { base.SetValue(1, value); }
		}

		/// <summary>
		/// Get/Set the service operation that is used for data binding.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBindingDataContext.DefaultOperationName), LocalizedDescription("ClientBindingDataContext_OperationName")]
		public string OperationName
		{
			get { return base.GetValue<string>(2, DefaultOperationName); }
			set { base.SetValue(2, value); }
		}

		/// <summary>
		/// Determines whether the control will automatically call the service operation when more data is needed.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBindingDataContext.DefaultAutoFetch), LocalizedDescription("ClientBindingDataContext_EnableAutoFetch")]
		public bool EnableAutoFetch
		{
			// Unlike the string properties this one defaults to true, so it is on unless it is
			// turned off.
			get { return base.GetValue<bool>(3, DefaultAutoFetch); }
			set { base.SetValue(3, value); }
		}

		/// <summary>
		/// Get / Set the parameters for fetching data from the server.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBindingDataContext.DefaultFetchParamters), LocalizedDescription("ClientBindingDataContext_FetchParameters")]
		public string FetchParameters
		{
			get { return base.GetValue<string>(4, DefaultFetchParamters); }
			set { base.SetValue(4, value); }
		}

		/// <summary>
		/// Gets the property count
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// One more than the highest slot index (4), so slots 0 to 4 exist in the base
				// storage.
				return 5;
			}
		}
	}
}
