using System;
using System.ComponentModel;
using System.Reflection;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// One property of an object shown in a <see cref="PropertyBag"/>.
	/// </summary>
	public class PropertySpec
	{
		private object baseObject;
		private PropertyInfo property;
		private object defaultValue;

		/// <summary>
		/// baseObject must carry the property. Its value is read once here, so a property without a
		/// getter throws unless it declares a default.
		/// </summary>
		public PropertySpec(object baseObject, PropertyInfo property)
		{
			this.baseObject = baseObject;
			this.property = property;

			// the value to fall back on: the declared default, else the value the object had when shown
			DefaultValueAttribute attr = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute));
			// Without a DefaultValueAttribute, the value at construction becomes the default, so
			// DefaultValue marks the state when this spec was made.
			defaultValue = attr != null ? attr.Value : property.GetValue(baseObject, null);
		}

		/// <summary>The property's name.</summary>
		public string Name
		{
			get { return property.Name; }
		}

		/// <summary>The object the property belongs to.</summary>
		public object BaseObject
		{
			get { return baseObject; }
		}

		/// <summary>The property.</summary>
		public PropertyInfo Property
		{
			get { return property; }
		}

		/// <summary>The property's declared default value, else its value when it was shown.</summary>
		public object DefaultValue
		{
			get { return defaultValue; }
		}

		/// <summary>
		/// Returns the descriptor the property grid shows this property by.
		/// </summary>
		public PropertyDescriptor getDescriptor(PropertyBag bag)
		{
			// A new descriptor is built on every call.
			return new PropertyBag.PropertySpecDescriptor(this, bag);
		}
	}
}
