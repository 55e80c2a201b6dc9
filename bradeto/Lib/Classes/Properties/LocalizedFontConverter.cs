/*
 * Shows a font in the property grid as editable sub-properties and rebuilds a Font from them.
 * GetProperties lists the font's properties through a new PropertyBag that carries the outer bag's
 * converters, editors and filter options, leaving out Unit, GdiCharSet and GdiVerticalFont.
 * CreateInstance turns the edited values back into a Font and fills any missing value with a
 * default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Drawing;

namespace bradeto.Lib.Classes.Properties
{
	public class LocalizedFontConverter : FontConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			PropertyBag.PropertySpecDescriptor psd = PropertyUtils.GetDescriptor (context);
			PropertyBag qp = psd.Bag;
			// Uses the same converters, editors and filter options as the outer bag, so the
			// sub-properties are shown the same way.
			PropertyBag q2 = new PropertyBag (qp.TypeConverters, qp.TypeEditors, qp.FilterOptions);
			q2.addObject (value);

			ArrayList desc = new ArrayList ();
			foreach (PropertySpec p in q2.Properties)
			{
				if (p.Name == "Unit")
					continue;
				else if (p.Name == "GdiCharSet")
					continue;
				else if (p.Name == "GdiVerticalFont")
					continue;
				PropertyBag.PropertySpecDescriptor psd2 = (PropertyBag.PropertySpecDescriptor)p.getDescriptor (q2);
				psd2.ResType = GetType ();
				desc.Add (psd2);
			}
			PropertyDescriptor[] pds = (PropertyDescriptor[]) desc.ToArray(typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection (pds);
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{		
			if (propertyValues == null) {
				throw new ArgumentNullException("propertyValues");
			}

			object name  = propertyValues["Name"];
			object size  = propertyValues["Size"];
			object unit  = propertyValues["Unit"];
			object bold  = propertyValues["Bold"];
			object italic  = propertyValues["Italic"];
			object strikeout  = propertyValues["Strikeout"];
			object underline  = propertyValues["Underline"];
			object charSet = propertyValues["GdiCharSet"];
			object vertical = propertyValues["GdiVerticalFont"];

			// Missing keys get defaults: 8-point Tahoma in points, regular style, character set 0,
			// not vertical.
			if (name == null) {
				name = "Tahoma";
			}

			if (size == null) {
				size = 8.0F;
			}

			if (unit == null) {
				unit = GraphicsUnit.Point;
			}

			if (bold == null) {
				bold = false;
			}

			if (italic == null) {
				italic = false;
			}

			if (strikeout == null) {
				strikeout = false;
			}

			if (underline == null) {
				underline = false;
			}

			if (charSet == null) {
				charSet = (byte)0;
			}

			if (vertical == null) {
				vertical = false;
			}

			// Any value of the wrong type fails the whole call with ArgumentException, for example
			// a Size given as a double or a string. The message is looked up under the key in this
			// type's resources; the key itself is used when nothing is found or the lookup throws.
			if (!(name is string)   ||
				!(size is float)	||
				!(charSet is byte)  ||
				!(unit is GraphicsUnit) ||
				!(bold is bool)		||
				!(italic is bool)	||
				!(strikeout is bool)||
				!(underline is bool)||
				!(vertical is bool)) {

				string exceptionMsg = "PropertyValueInvalidEntry";
				string resultExceptionMsg = null;

				try
				{
					ResourceManager rm = new ResourceManager (GetType ());
					resultExceptionMsg = rm.GetString (exceptionMsg);
				}
				catch
				{}
				throw new ArgumentException((resultExceptionMsg != null) ? resultExceptionMsg : exceptionMsg);
			}

			// Each true flag adds its style bit: Bold and Underline both true give Bold |
			// Underline.
			FontStyle style = FontStyle.Regular;

			if ((bool)bold == true) {
				style |= FontStyle.Bold;
			}

			if ((bool)italic == true) {
				style |= FontStyle.Italic;
			}

			if ((bool)strikeout == true) {
				style |= FontStyle.Strikeout;
			}

			if ((bool)underline == true) {
				style |= FontStyle.Underline;
			}

			return new Font((string)name, (float)size, style, (GraphicsUnit)unit, (byte)charSet, (bool)vertical);
		}
	}
}
