using System;
using System.ComponentModel;
using System.Globalization;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// Shows a float with a fixed number (two) of fractional digits.
	/// </summary>
	public class FixedSingleConverter : SingleConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// 1.5f shows as "1.50", with the culture's decimal separator; a null culture means the
			// current one. Reading back is left to SingleConverter.
			if (destinationType == typeof(string) && value is float)
				return ((float)value).ToString("F2", culture != null ? culture : CultureInfo.CurrentCulture);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
