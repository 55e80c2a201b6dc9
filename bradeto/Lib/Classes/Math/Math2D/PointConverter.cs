using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Converter-class used to convert fwom various point types, used by the designer to provide
	/// visual property editor for edit <see cref="Point"/> properties.
	/// </summary>
	public class PointConverter : TypeConverter
	{
		/// <summary>
		/// Overrides <see cref="TypeConverter.CanConvertFrom(ITypeDescriptorContext,Type)"/>
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.CanConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Type)"/>
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			// Lets designer serialization write a Point as a call to its (double, double)
			// constructor.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertFrom(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,object)"/>
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				string s = ((string) value).Trim();
				// Blank or whitespace-only text yields null, not a Point.
				if (s.Length == 0)
					return null;
				if (culture == null)
					culture = CultureInfo.CurrentCulture;

				// Default format, matches Control.Location type serialization.
				char sep = culture.TextInfo.ListSeparator[0];
				string[] tokens = s.Split(new char[] {sep});
				double[] values = new double[tokens.Length];
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(double));
				for (int i = 0; i < values.Length; i++) 
					values[i] = (double) converter.ConvertFromString(context, culture, tokens[i]);
				// Any count other than two, such as "1,2,3", falls through to base.ConvertFrom.
				if (values.Length == 2)
					return new Point(values[0], values[1]);
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.ConvertTo(System.ComponentModel.ITypeDescriptorContext,System.Globalization.CultureInfo,object,System.Type)"/>.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// Convert to string.
			//
			if (destinationType == typeof(string) && value is Point) 
			{
				Point pt = (Point) value;
				if (culture == null) 
					culture = CultureInfo.CurrentCulture;
				// The list separator is written followed by a space, e.g. "1, 2" when the
				// separator is ",".
				string sep = culture.TextInfo.ListSeparator + " ";
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
				string[] args = new string[2];
				int nArg = 0;
				args[nArg++] = converter.ConvertToString(context, culture, pt.X);
				args[nArg++] = converter.ConvertToString(context, culture, pt.Y);
				return string.Join(sep, args);

			}

			// Convert to an instance descriptor
			//
			if (destinationType == typeof(InstanceDescriptor) && value is Point) 
			{
				Point pt = (Point) value;
				Type[] constructorTypes = new System.Type[] { typeof(double), typeof(double) };
				ConstructorInfo ctor = typeof (Point) .GetConstructor(constructorTypes);
				// If the constructor is not found, conversion falls through to the base converter.
				if (ctor != null) 
				{
					object[] args = new object[] {pt.X, pt.Y};
					return new InstanceDescriptor(ctor, args);
				}
			}

			// Otherwise, let the base convert do it.
			//
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.CreateInstance(System.ComponentModel.ITypeDescriptorContext,System.Collections.IDictionary)"/> .
		/// </summary>
		/// <param name="context"></param>
		/// <param name="propertyValues"></param>
		/// <returns></returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// propertyValues must hold boxed doubles under "X" and "Y". A missing key or a boxed
			// value of another type makes the unboxing cast throw.
			return new Point((double) propertyValues["X"], (double) propertyValues["Y"]);
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext)"/>.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Point has no setters, so the designer rebuilds it through CreateInstance whenever X
			// or Y is edited.
			return true;
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetProperties(System.ComponentModel.ITypeDescriptorContext,object,System.Attribute[])"/>.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Point), attributes);
			// Fixes the display order to X then Y, whatever order reflection returns.
			return props.Sort(new string[] {"X", "Y"});
		}

		/// <summary>
		/// Overrides <see cref="System.ComponentModel.TypeConverter.GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext)"/>.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	} // class PointConverter
} // namespace Math.Math2D
