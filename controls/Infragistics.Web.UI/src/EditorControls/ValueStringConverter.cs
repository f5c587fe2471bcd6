using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using Infragistics.Web.Shared;
using System.Globalization;
using Infragistics.Security;
using Infragistics.Web.UI.Shared;


namespace Infragistics.Web.UI.EditorControls
{
	#region ValueStringConverter

	internal class ValueStringConverter : StringConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// When changing resolutions to display README dialog the value property browser node is removed and added back 
				// which makes this converter be invoked to convert the value to a string. at this time the instance is null so
				// we can't cast the value as a double. the TSF's failing are due to us attempting to bind to the null property
				// whose getter could fail after the node was removed. the slider value type default should be assumed
				//
				SliderValueType valueType = SliderValueType.Double;

				// With no context or no slider instance, the Double value type set above is kept.
				if (context != null && context.Instance is WebSlider)
				{
					WebSlider slider = (WebSlider)context.Instance;
					valueType = slider.ValueType;
				}

				// A value that can't be read as a number for this value type becomes an empty
				// entry rather than text the grid would show.
				if (double.IsNaN(WebSlider.ObjectToDouble(value, valueType, false)))
					return string.Empty;
			}

			// Non-string targets, and values that do parse, fall through to the standard string
			// conversion.
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}

	#endregion //ValueStringConverter
}
