using System.ComponentModel;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// This class defines how a field is bound on the client.
	/// </summary>
	public class ClientBinding : ObjectBase
	{
		/// <summary>
		/// Default value for the FieldName property.
		/// </summary>
		public const string DefaultFieldName = "";

		/// <summary>
		/// Default value for the BindingType property.
		/// </summary>
		public const BindingType DefaultBindingType = Infragistics.Web.UI.BindingType.OneWay;

		/// <summary>
		/// Default value for the ConverterFunction property.
		/// </summary>
		public const string DefaultConverterFunction = "";

		/// <summary>
		/// Default value for the ExpressionString property.
		/// </summary>
		public const string DefaultExpressionString = "";

		/// <summary>
		/// Get/Set the name of the bound field.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBinding.DefaultFieldName), LocalizedDescription("ClientBinding_FieldName")]
		public virtual string FieldName
		{
			// Slot indexes 5 to 8 follow the ones the base class uses; PropCount below has to stay
			// one more than the highest slot.
			get { return base.GetValue<string>(5, DefaultFieldName); }
			set { base.SetValue(5, value); }
		}

		/// <summary>
		/// Get/Set the type of the binding.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBinding.DefaultBindingType), LocalizedDescription("ClientBinding_BindingType")]
		public virtual BindingType BindingType
		{
			// The default is passed as object to match the untyped GetValue overload, and the
			// result is cast back to the enum.
			get { return (BindingType)base.GetValue(6, (object)DefaultBindingType); }
			set { base.SetValue(6, value); }
		}

		/// <summary>
		/// Get/Set the client function used to convert the bound value.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBinding.DefaultConverterFunction), LocalizedDescription("ClientBinding_ConverterFunction")]
		public virtual string ConverterFunction
		{
			get { return base.GetValue<string>(7, DefaultConverterFunction); }
			set { base.SetValue(7, value); }
		}

		/// <summary>
		/// Get/Set the expression string of the binding.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("ClientBinding"), DefaultValue(ClientBinding.DefaultExpressionString), LocalizedDescription("ClientBinding_ExpressionString")]
		public virtual string ExpressionString
		{
			get { return base.GetValue<string>(8, DefaultExpressionString); }
			set { base.SetValue(8, value); }
		}

		/// <summary>
		/// Gets the property count
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Must equal the highest slot index plus one, so 9 covers slots 0 to 8. Adding a
				// property needs a new slot and a larger count.
				return 9;
			}
		}
	}
}
