/*
 * Supplies localized display names for the BracketTypes and AtomTypes enum values shown in a
 * property grid. Each translator class looks up a member name in the resources tied to its own
 * type, prefixing the key with "AccordDraw." when AppSettings.Instance.IsAccordDraw is set. The
 * converters and editors send only their own enum type to that translator and leave every other
 * type to LocalizedEnumConverter or LocalizedEnumEditor. BracketTypeConverter also narrows the
 * drop-down list to the values named by a matching EnumFilterConditionAttribute.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// BracketTypeTranslator
	/// </summary>
	internal class BracketTypeTranslator
	{
		/// <summary>
		/// Any exception during the lookup is swallowed and null is returned, so callers cannot
		/// tell a failed lookup from an entry the resource manager reports as absent.
		/// </summary>
		internal static string Translate(string Key)
		{
			try
			{
				var rm = new PropertyResourceManager(typeof(BracketTypeTranslator));
                if (rm == null)
                {
                    return null;
                }
                // There is no fallback to the plain key here: with the setting on, key K is looked
                // up only as "AccordDraw.K".
                if (AppSettings.Instance.IsAccordDraw)
		        {
		            return rm.GetString("AccordDraw." + Key);
		        }
		        return rm.GetString(Key);
			}
			catch (Exception)
			{}
			return null;
		}
	}

	/// <summary>
	/// BracketTypeConverter
	/// </summary>
	public class BracketTypeConverter : LocalizedEnumConverter
    {

        protected override string Translate(object Value)
        {
            // The runtime type must be exactly BracketTypes; any other value goes to the base
            // converter's translation.
            if (Value.GetType() == typeof(BracketTypes))
            {
                return BracketTypeTranslator.Translate(Value.ToString());
            }
            return base.Translate(Value);
        }

        /// <summary>
        /// Compares the name against every member's ToString with case-sensitive string equality,
        /// so "square" does not match a member named "Square". A name that matches no member yields
        /// NumberOfBrackets instead of throwing.
        /// </summary>
        private BracketTypes FromString(string Value)
        {
            foreach (object Enumeration in Enum.GetValues(typeof(BracketTypes)))
                {
                    if (Enumeration.ToString().Equals(Value))
                    {
                        return (BracketTypes)Enumeration;
                    }
                }
            return BracketTypes.NumberOfBrackets;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The attributes are read from the property's declared type, not from BracketTypes, so
            // the filter follows whatever enum the grid property is typed as.
            var enumObj = context.PropertyDescriptor.PropertyType;
            string condition;
            // The condition text must equal an attribute's Condition string exactly, including the
            // leading "!".
            if (AppSettings.Instance.IsAccordDraw)
            {
                condition = "AccordDraw";
            }
            else
            {
                condition = "!AccordDraw";
            }
            var filterList = (EnumFilterConditionAttribute[])enumObj.GetCustomAttributes(typeof(EnumFilterConditionAttribute), false);

            string[] values = null;
            // Only the first attribute with a matching Condition is used; later matches are
            // ignored.
            foreach (EnumFilterConditionAttribute e in filterList)
            {
                if (e.Condition.Equals(condition))
                {
                    values = e.Values;
                    break;
                }
            }
            // With no matching attribute, or one listing no values, every member of the property
            // type is offered in Enum.GetValues order.
            if (values == null || values.Length == 0)
            {
                return new TypeConverter.StandardValuesCollection(Enum.GetValues(enumObj));
            }
            else
            {
                var valueList = new System.Collections.Generic.List<BracketTypes>();
                // The list keeps the attribute's order, so that order sets the drop-down order. A
                // misspelled name shows up as NumberOfBrackets.
                foreach (string s in values)
                {
                    valueList.Add(FromString(s));
                }
                return new TypeConverter.StandardValuesCollection(valueList);
            }
        }
	}

	/// <summary>
	/// Editor für BracketType
	/// </summary>	
	public class BracketTypeEditor : LocalizedEnumEditor
	{

		/// <summary>
		/// Overrides the translating method of the LocalizedEnum editor.
		/// </summary>
		/// <param name="Type">The Enum Type</param>
		/// <param name="Key">The name of the enum to translate</param>
		/// <returns>The translation for the given key, null if not found.</returns>
		public override string Translate(Type Type, string Key)
		{
			// Only an exact BracketTypes type is routed to the bracket translator, matching the
			// check made in the converter.
			if (Type == typeof (BracketTypes))
			{
				return BracketTypeTranslator.Translate(Key);
			}
			else
			{
				return base.Translate(Type, Key);
			}

		}
	}

	/// <summary>
	/// AtomTypeTranslator
	/// </summary>
	internal class AtomTypeTranslator
	{
		internal static string Translate(string Key)
		{
			try
			{
				var rm = new PropertyResourceManager(typeof(AtomTypeTranslator));
                if (rm == null)
                {
                    return null;
                }
                if (AppSettings.Instance.IsAccordDraw)
		        {
		            return rm.GetString("AccordDraw." + Key);
		        }
		        return rm.GetString(Key);
			}
			catch (Exception)
			{}
			return null;
		}
	}

	/// <summary>
	/// AtomTypeConverter
	/// </summary>
	public class AtomTypeConverter : LocalizedEnumConverter
	{

		protected override string Translate(object Value)
		{
			if (Value.GetType() == typeof(bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomTypes))
			{
				return AtomTypeTranslator.Translate(Value.ToString());
			}
			return base.Translate (Value);
		}
	}

	/// <summary>
	/// AtomTypeEditor
	/// </summary>	
	public class AtomTypeEditor : LocalizedEnumEditor
	{
		/// <summary>
		/// Overrides the translating method of the LocalizedEnum editor.
		/// </summary>
		/// <param name="Type">The Enum Type</param>
		/// <param name="Key">The name of the enum to translate</param>
		/// <returns>The translation for the given key, null if not found.</returns>
		public override string Translate(Type Type, string Key)
		{
			if (Type == typeof (bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.AtomTypes))
			{
				return AtomTypeTranslator.Translate(Key);
			}
			else
			{
				return base.Translate(Type, Key);
			}

		}
	}
}
