/*
 * Converts between the ColorData wrapper and text in the property grid. Real colors are handled by
 * ColorConverter, and an empty color is shown as a localized default word.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Resources;
using static bradeto.Lib.Controls.ChemEdit.ObjectData.AbstractObjectData;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    /// <summary>
    /// Zuständigkeit:
    /// Der ColorDataConverter regelt die Konvertierung von
    /// ColorData zu Color und umgekehrt.
    /// </summary>
	internal class ColorDataConverter : ColorConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning false removes the standard color list, so the user types a value or uses
			// the editor instead.
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				var s = value as string;
				// The match ignores case, so typing the default word in any capitalization gives
				// an empty ColorData rather than being parsed as a color name.
				if (s.ToLower() == GetDefaultColorString().ToLower())
				{
					return new ColorData(Color.Empty);
				}
			}

			var convertedValue = (Color)base.ConvertFrom(context, culture, value);
			return new ColorData(convertedValue);
		}


		private string GetDefaultColorString()
		{
			var rm = new ResourceManager(typeof(ColorDataConverter));
			var defaultColor = "Default";
			try
			{
				var s = rm.GetString(defaultColor);
				if (s != null)
				{
					return s;
				}
			}
			catch
			{ }
			// If the resource is missing or the lookup throws, the literal "Default" is used for
			// both display and parsing.
			return defaultColor;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is ColorData)
			{
				var c = (ColorData)value;
				// Only text output maps an empty color to the default word; other destination
				// types receive the bare Color.
				if (c.Color.IsEmpty && destinationType == typeof(string))
				{
					return GetDefaultColorString();
				}

				return base.ConvertTo(context, culture, c.Color, destinationType);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
