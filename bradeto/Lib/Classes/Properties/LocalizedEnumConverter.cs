using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// Shows enum values by their translations (the enum type's resources, or what a subclass's
	/// <see cref="Translate"/> gives) and reads them back from those or from their names.
	/// </summary>
	public class LocalizedEnumConverter : TypeConverter
	{
		/// <summary>The translations made so far: by enum type, a table from value name to text.</summary>
		public static Hashtable translationTable = new Hashtable();

		/// <summary>
		/// Returns the translation of an enum value, null if there is none.
		/// </summary>
		protected virtual string Translate(object Value)
		{
			return new PropertyResourceManager(Value.GetType()).GetString(Value.ToString());
		}

		private string GetText(object value)
		{
			lock (translationTable)
			{
				// One table per enum type, so equal value names of different enums do not collide.
				// The lock is held while Translate runs.
				Hashtable texts = (Hashtable)translationTable[value.GetType()];
				if (texts == null)
				{
					texts = new Hashtable();
					translationTable[value.GetType()] = texts;
				}
				string name = value.ToString();
				if (!texts.ContainsKey(name))
				{
					string text = Translate(value);
					// A null or empty translation is stored as the value name, so the text shown
					// is never empty and Translate is asked once per value.
					texts[name] = String.IsNullOrEmpty(text) ? name : text;
				}
				return (string)texts[name];
			}
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Needs a context naming an enum-typed property; otherwise the string goes to the base
			// converter.
			if (value is string && context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType.IsEnum)
			{
				string text = ((string)value).Trim();
				foreach (object enumValue in Enum.GetValues(context.PropertyDescriptor.PropertyType))
				{
					// Either the shown text or the value name is accepted; where two values share
					// a text, the first in Enum.GetValues order wins.
					if (GetText(enumValue) == text || enumValue.ToString() == text)
						return enumValue;
				}
				throw new FormatException("'" + text + "' is not a valid value.");
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Enum)
				return GetText(value);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(Enum.GetValues(context.PropertyDescriptor.PropertyType));
		}
	}
}
