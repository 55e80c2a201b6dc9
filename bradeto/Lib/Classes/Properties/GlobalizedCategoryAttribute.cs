using System;
using System.Collections;
using System.ComponentModel;

namespace bradeto.Lib.Classes.Properties
{
	/// <summary>
	/// A property's category, translated through this class's resources; <see cref="PropertyBag"/> shows
	/// every category through it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class GlobalizedCategoryAttribute : CategoryAttribute
	{
		/// <summary>The translations made so far, by category.</summary>
		public static Hashtable translation = new Hashtable();

		public GlobalizedCategoryAttribute(string category) : base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			// The static table is keyed by category text alone, so each text is looked up once per
			// process. A null result is cached and leaves the category untranslated.
			lock (translation)
			{
				if (!translation.ContainsKey(value))
					translation[value] = new PropertyResourceManager(typeof(GlobalizedCategoryAttribute)).GetString(value);
				return (string)translation[value];
			}
		}
	}
}
