using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// The TypeConverter representing structurs of only writeable properties.
	/// </summary>
	public class LocalizedExpandableObjectConverter : TypeConverter
	{

		/// <summary>
		/// Specifies whether this object supports properties using the
		/// specified context.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			// The subproperties get a bag of their own with the parent bag's converters, editors,
			// filter options and handlers, so they are filtered, edited and translated alike.
			PropertyBag.PropertySpecDescriptor psd = PropertyUtils.GetDescriptor (context);
			PropertyBag qp = psd.Bag;
			PropertyBag q2 = qp.CloneSettingsOnly ();
			q2.addObject (value);
			return ((ICustomTypeDescriptor) q2).GetProperties (attributes);
		}

		/// <summary>
		/// Retrieves the properties for this type.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Converts the given value object to the specified
		/// destination type, using the specified
		/// context and arguments.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			// The parent row shows no text, only its expandable subproperties.
			return ("");
		}

		/// <summary>
		/// Mono's property grid lets the subproperties of a value made anew by CreateInstance be
		/// changed only where the value itself takes a text: off Windows it takes one, and keeps
		/// the value as it is.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof (string) && Environment.OSVersion.Platform != PlatformID.Win32NT)
				return true;
			return base.CanConvertFrom (context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			if (value is string && Environment.OSVersion.Platform != PlatformID.Win32NT)
				return context.PropertyDescriptor.GetValue (context.Instance);
			return base.ConvertFrom (context, culture, value);
		}



		/// <summary>
		/// Creates an object from the given property values, using the
		/// specified context. In our case, they're our subproperties.
		/// </summary>
		public override object CreateInstance (ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			PropertyBag.PropertySpecDescriptor dbag = PropertyUtils.GetDescriptor (context);
			System.Type type = dbag.Item.Property.PropertyType;
			Object obj = dbag.Item.BaseObject;
			Object val = dbag.Item.Property.GetValue (obj,null);

			// The runtime type of the current value, so a derived type stays derived. It needs a
			// public parameterless constructor.
			type = val.GetType ();

			val = Activator.CreateInstance(type);
			PropertyInfo pi;
			foreach (string PropName in propertyValues.Keys)
			{
				pi = type.GetProperty(PropName);
				// Setter-less properties are skipped and keep the new instance's defaults.
				if (pi.CanWrite)
				{
					pi.SetValue (val, propertyValues[PropName], null);
				}
			}

			return val;
		}


		/// <summary>
		/// Determines if changing a value on this object should require a call to CreateInstance to create a new value.
		/// </summary>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// On every change the grid then builds a new value from all subproperty values through
			// CreateInstance and sets it on the parent.
			return true;
		}
	}
}
