/*
 * Hands every value to the base DoubleConverter, but first replaces any string with no digit,
 * including an empty one, with "NaN".
 */
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Converts strings to doubles, treating strings without any digit as NaN.
	/// </summary>
	internal class StringDoubleConverter : DoubleConverter
	{
		#region ConvertFrom Methods
		public override object ConvertFrom(ITypeDescriptorContext context, 
			CultureInfo culture, object value)
		{
			if(value is string)
			{
				int i = ((string)value).Length;
				// Scans backward; i stops at the last digit's index, or ends at -1 when there is
				// none, e.g. "abc" gives -1.
				while(i-- > 0)
					if(char.IsDigit((string)value,i))
						break;

				if(i < 0)
					value = "NaN";
			}

			return base.ConvertFrom(context, culture, value);
		}
		#endregion
	}
}
