using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// What a PropertyGrid shows for the objects handed to <see cref="addObject"/>: their public properties,
	/// with the type converters and editors registered per type, without those whose filter conditions
	/// do not hold for the filter options, with translated names, descriptions and categories.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		#region PropertySpecDescriptor
		/// <summary>
		/// Describes one <see cref="PropertySpec"/> of a bag to the property grid.
		/// </summary>
		public class PropertySpecDescriptor : PropertyDescriptor
		{
			/// <summary>
			/// Static and shared by all bags: translations stay until ClearCache, as after a change
			/// of language.
			/// </summary>
			private static Hashtable cache = new Hashtable();

			private PropertyBag bag;
			private PropertySpec item;
			private Type resType = null;
			private object made = null;

			public PropertySpecDescriptor(PropertySpec item, PropertyBag bag) : base(item.Name, GetAttributes(item))
			{
				this.bag = bag;
				this.item = item;
			}

			private static Attribute[] GetAttributes(PropertySpec item)
			{
				ArrayList attrs = new ArrayList();
				foreach (Attribute attr in Attribute.GetCustomAttributes(item.Property, true))
				{
					// Plain categories are wrapped so every category passes through the
					// translation; a GlobalizedCategoryAttribute is kept as it is.
					if (attr is CategoryAttribute && !(attr is GlobalizedCategoryAttribute))
						attrs.Add(new GlobalizedCategoryAttribute(((CategoryAttribute)attr).Category));
					else
						attrs.Add(attr);
				}
				return (Attribute[])attrs.ToArray(typeof(Attribute));
			}

			/// <summary>Forgets the translations made so far.</summary>
			public static void ClearCache()
			{
				lock (cache)
					cache.Clear();
			}

			public PropertyBag Bag
			{
				get { return bag; }
			}

			public PropertySpec Item
			{
				get { return item; }
			}

			/// <summary>The type whose resources translate this property; the object's type if not set.</summary>
			public Type ResType
			{
				get { return resType != null ? resType : item.BaseObject.GetType(); }
				set { resType = value; }
			}

			private string Translate(PropertyTranslateType translateType, string text)
			{
				// For property Width with ResType N.T the name key is "PropertyName:N.T.Width", so
				// each kind of text is cached apart, across all bags.
				string key = translateType + ":" + ResType.FullName + "." + Name;
				lock (cache)
				{
					if (cache.ContainsKey(key))
						return (string)cache[key];
				}

				// The lock is released while handlers run; two threads may translate one key, and
				// the last result stored wins.
				PropertyTranslateEventArgs e = new PropertyTranslateEventArgs(translateType, ResType, Name);
				bag.OnPropertyTranslate(e);
				string result = e.Text;
				// Order: the handler, then for names only the resources, then the text given. The
				// fallback is cached too, so the handler is asked once per key.
				if (String.IsNullOrEmpty(result) && translateType == PropertyTranslateType.PropertyName)
					result = new PropertyResourceManager(ResType).GetString(Name);
				if (String.IsNullOrEmpty(result))
					result = text;

				lock (cache)
					cache[key] = result;
				return result;
			}

			public override string DisplayName
			{
				get { return Translate(PropertyTranslateType.PropertyName, base.DisplayName); }
			}

			public override string Description
			{
				get { return Translate(PropertyTranslateType.PropertyDescription, base.Description); }
			}

			/// <summary>
			/// The category. Mono's property grid puts a property under the grid item named as its
			/// category, which is the property itself where one is named so (PSEAtomData.Atom in "Atom"),
			/// and then shows neither: off Windows such a category ends in a space, which the eye does not see.
			/// </summary>
			public override string Category
			{
				get
				{
					string category = base.Category;
					if (Environment.OSVersion.Platform != PlatformID.Win32NT && bag.Shows(category))
						return category + " ";
					return category;
				}
			}

			public override Type ComponentType
			{
				get { return item.BaseObject.GetType(); }
			}

			public override bool IsReadOnly
			{
				// A setter-less property is editable where a Creator can make the object anew;
				// ReadOnly(true) always wins.
				get { return (!item.Property.CanWrite && Creator == null) || ReadOnlyAttribute.Yes.Equals(Attributes[typeof(ReadOnlyAttribute)]); }
			}

			/// <summary>
			/// The converter registered for the object's type where it makes the object anew from its
			/// property values (as <c>BracketConverter</c> a bracket of another type): the object's
			/// properties without a setter are changed through it.
			/// </summary>
			private TypeConverter Creator
			{
				get
				{
					// A new converter instance on every read.
					Type type = Registered(bag.TypeConverters, item.BaseObject.GetType());
					TypeConverter converter = type != null ? (TypeConverter)Activator.CreateInstance(type) : null;
					return converter != null && converter.GetCreateInstanceSupported(null) ? converter : null;
				}
			}

			public override Type PropertyType
			{
				get { return item.Property.PropertyType; }
			}

			public override TypeConverter Converter
			{
				get
				{
					Type type = Registered(bag.TypeConverters, PropertyType);
					return type != null ? (TypeConverter)Activator.CreateInstance(type) : base.Converter;
				}
			}

			public override object GetEditor(Type editorBaseType)
			{
				Type type = Registered(bag.TypeEditors, PropertyType);
				return type != null ? Activator.CreateInstance(type) : base.GetEditor(editorBaseType);
			}

			// the type registered for a type or the nearest of its base types
			private Type Registered(Hashtable types, Type type)
			{
				// Without a table the base descriptor's converter or editor is used.
				if (types == null)
					return null;
				// Registrations apply to derived types, the nearest winning; an enum's base type
				// is System.Enum, so one entry for Enum covers every enum. Interfaces are not
				// searched.
				for (Type t = type; t != null; t = t.BaseType)
				{
					if (types[t] != null)
						return (Type)types[t];
				}
				return null;
			}

			public override object GetValue(object component)
			{
				// once set, the value is the one of the object made anew
				if (made != null)
					return made.GetType().GetProperty(Name).GetValue(made, null);
				// The component passed in is not used; the value comes from the spec's object.
				return item.Property.GetValue(item.BaseObject, null);
			}

			public override void SetValue(object component, object value)
			{
				// Both checks come before anything is written, so a rejected value leaves the
				// object unchanged. Bounds are inclusive, and null skips the checks.
				RangeCheckAttribute range = (RangeCheckAttribute)Attributes[typeof(RangeCheckAttribute)];
				if (range != null && value != null)
				{
					double d = Convert.ToDouble(value);
					if (d < range.Min || d > range.Max)
						throw new ArgumentOutOfRangeException(Name, value, String.Format("The value must lie between {0} and {1}.", range.Min, range.Max));
				}
				ValueRangeAttribute valueRange = (ValueRangeAttribute)Attributes[typeof(ValueRangeAttribute)];
				if (valueRange != null && value != null)
				{
					// Convert.ToInt64 rounds a fraction to the nearest even integer: 2.5 is
					// checked as 2.
					long l = Convert.ToInt64(value);
					if (l < valueRange.MinValue || l > valueRange.MaxValue)
						throw new ArgumentOutOfRangeException(Name, value, String.Format("The value must lie between {0} and {1}.", valueRange.MinValue, valueRange.MaxValue));
				}

				// The grid only gets here for a setter-less property where a Creator exists,
				// IsReadOnly being false only then. The shown object stays unchanged: the event
				// hands over the new one, and GetValue reads from it afterwards.
				if (!item.Property.CanWrite)
				{
					// the object made anew with the value, for the bag's owner to take over
					Hashtable values = new Hashtable();
					foreach (PropertyInfo property in item.BaseObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
					{
						// Indexers and write-only properties are left out.
						if (property.CanRead && property.GetIndexParameters().Length == 0)
							values[property.Name] = property.GetValue(item.BaseObject, null);
					}
					values[Name] = value;
					made = Creator.CreateInstance(null, values);
					OnValueChanged(component, EventArgs.Empty);
					bag.OnPropertyRefresh(new PropertyRefreshEventArgs(PropertyRefreshReason.EntireObjectRecreate, made, Name));
					return;
				}
				item.Property.SetValue(item.BaseObject, value, null);
				OnValueChanged(component, EventArgs.Empty);

				RefreshPropertiesAttribute refresh = (RefreshPropertiesAttribute)Attributes[typeof(RefreshPropertiesAttribute)];
				// RefreshProperties.All on the property asks the owner to show the whole object
				// anew.
				PropertyRefreshReason reason = refresh != null && refresh.RefreshProperties == RefreshProperties.All
					? PropertyRefreshReason.EntireObjectRecreate
					: PropertyRefreshReason.ObjectPropertyChange;
				bag.OnPropertyRefresh(new PropertyRefreshEventArgs(reason, item.BaseObject, Name));
			}

			public override bool CanResetValue(object component)
			{
				// With no reset and no serialization, the grid offers no Reset and shows no value
				// in bold as changed.
				return false;
			}

			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
		#endregion

		private Hashtable typeConverters;
		private Hashtable typeEditors;
		private string[] filterOptions;
		private ArrayList properties = new ArrayList();
		private object baseObject = null;

		/// <summary>Raised when a property was changed through the bag.</summary>
		public event PropertyRefreshEventHandler PropertyRefreshHandler;
		/// <summary>Raised when a property's name or description is to be translated.</summary>
		public event PropertyTranslateEventHandler PropertyTranslateHandler;

		/// <param name="typeConverters">The converter type to use, by property type.</param>
		/// <param name="typeEditors">The editor type to use, by property type.</param>
		/// <param name="filterOptions">The options the properties' filter conditions are evaluated against.</param>
		public PropertyBag(Hashtable typeConverters, Hashtable typeEditors, string[] filterOptions)
		{
			this.typeConverters = typeConverters;
			this.typeEditors = typeEditors;
			// Null filter options count as none, so every name in a condition is false.
			this.filterOptions = filterOptions != null ? filterOptions : new string[0];
		}

		public Hashtable TypeConverters
		{
			get { return typeConverters; }
		}

		public Hashtable TypeEditors
		{
			get { return typeEditors; }
		}

		public string[] FilterOptions
		{
			get { return filterOptions; }
		}

		/// <summary>The properties shown, as <see cref="PropertySpec"/>s.</summary>
		public ArrayList Properties
		{
			get { return properties; }
		}

		/// <summary>The object last handed to <see cref="addObject"/>.</summary>
		public object BaseObject
		{
			get { return baseObject; }
		}

		/// <summary>
		/// Returns a new, empty bag with this bag's converters, editors, filter options and event handlers.
		/// </summary>
		public PropertyBag CloneSettingsOnly()
		{
			// The tables and the option array are shared, not copied. Delegates are immutable, so
			// handlers added later to one bag do not reach the other.
			PropertyBag bag = new PropertyBag(typeConverters, typeEditors, filterOptions);
			bag.PropertyRefreshHandler = PropertyRefreshHandler;
			bag.PropertyTranslateHandler = PropertyTranslateHandler;
			return bag;
		}

		/// <summary>
		/// Adds the browsable public properties of the object whose filter conditions hold.
		/// </summary>
		public void addObject(object obj)
		{
			// Null is ignored and leaves BaseObject as it was. A second object's properties are
			// appended to the first's.
			if (obj == null)
				return;

			baseObject = obj;
			foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0 || !property.CanRead)
					continue;
				BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
				if (browsable != null && !browsable.Browsable)
					continue;
				if (Holds(property))
					properties.Add(new PropertySpec(obj, property));
			}
		}

		// whether a property shown is named so
		private bool Shows(string displayName)
		{
			foreach (PropertySpec spec in properties)
			{
				// Compares translated display names, as the grid shows those.
				if (spec.getDescriptor(this).DisplayName == displayName)
					return true;
			}
			return false;
		}

		private bool Holds(PropertyInfo property)
		{
			foreach (FilterConditionAttribute attr in Attribute.GetCustomAttributes(property, typeof(FilterConditionAttribute), true))
			{
				if (!new BooleanExpression(attr.Condition).eval(filterOptions))
					return false;
			}

			object[] enumConditions = property.PropertyType.GetCustomAttributes(typeof(EnumFilterConditionAttribute), true);
			// An enum type with conditions is shown only where at least one holds; otherwise its
			// editor would offer no value.
			if (enumConditions.Length == 0)
				return true;
			foreach (EnumFilterConditionAttribute attr in enumConditions)
			{
				if (new BooleanExpression(attr.Condition).eval(filterOptions))
					return true;
			}
			return false;
		}

		protected virtual void OnPropertyRefresh(PropertyRefreshEventArgs e)
		{
			if (PropertyRefreshHandler != null)
				PropertyRefreshHandler(this, e);
		}

		protected virtual void OnPropertyTranslate(PropertyTranslateEventArgs e)
		{
			if (PropertyTranslateHandler != null)
				PropertyTranslateHandler(this, e);
		}

		#region ICustomTypeDescriptor
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return baseObject != null ? TypeDescriptor.GetAttributes(baseObject, true) : AttributeCollection.Empty;
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return baseObject != null ? baseObject.GetType().Name : null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			// Passing true keeps TypeDescriptor from calling back into this bag's own descriptor
			// methods.
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			ArrayList descriptors = new ArrayList();
			foreach (PropertySpec spec in properties)
				descriptors.Add(spec.getDescriptor(this));
			return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// The descriptors read from their specs' objects, not from the component the grid
			// passes, so the bag can stand as owner.
			return this;
		}
		#endregion
	}
}
