/*
 * Supplies localized display names for ReactingCenterStati values in the property grid, in the
 * same way the bracket types are handled. The translator looks the member name up in its own
 * resources, prefixed with "AccordDraw." when that setting is on. The converter and editor pass
 * only ReactingCenterStati through it, and the converter narrows the drop-down list with the first
 * EnumFilterConditionAttribute whose condition matches the current setting.
 */
using System;
using System.ComponentModel;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{

	/// <summary>
	/// ReactingCenterTypeTranslator
	/// </summary>
	internal class ReactingCenterTypeTranslator
	{
		/// <summary>
		/// Exceptions are swallowed, so a failed lookup returns null, just like a missing entry.
		/// </summary>
		internal static string Translate(string Key)
		{
			try
			{
				var rm = new PropertyResourceManager(typeof(ReactingCenterTypeTranslator));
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
	/// ReactingCenterTypeConverter for ReactingCenterStati
	/// </summary>
	public class ReactingCenterTypeConverter : LocalizedEnumConverter
	{
		protected override string Translate(object Value)
		{
			// The runtime type must be exactly ReactingCenterStati; other enums go to the base
			// translation.
			if (Value.GetType() == typeof(ReactingCenterStati))
			{
				return ReactingCenterTypeTranslator.Translate(Value.ToString());
			}
			return base.Translate ( Value);
		}

	    /// <summary>
	    /// Case-sensitive name match against every member. An unknown name maps to
	    /// NumberOfReactingCenterStatis, which then appears in the drop-down list.
	    /// </summary>
	    private ReactingCenterStati FromString(string Value)
        {
            foreach (object Enumeration in Enum.GetValues(typeof(ReactingCenterStati)))
            {
                if (Enumeration.ToString().Equals(Value))
                {
                    return (ReactingCenterStati)Enumeration;
                }
            }
            return ReactingCenterStati.NumberOfReactingCenterStatis;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The attributes are taken from the grid property's declared type, so the filter
            // applies to whatever enum that property uses.
            var enumObj = context.PropertyDescriptor.PropertyType;
            string condition;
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
            // The first attribute whose Condition equals "AccordDraw" or "!AccordDraw" decides the
            // list; others are ignored.
            foreach (EnumFilterConditionAttribute e in filterList)
            {
                if (e.Condition.Equals(condition))
                {
                    values = e.Values;
                    break;
                }
            }
            // With no matching filter, or an empty one, every member of the property type is
            // offered.
            if (values == null || values.Length == 0)
            {
                return new TypeConverter.StandardValuesCollection(Enum.GetValues(enumObj));
            }
            else
            {
                var valueList = new System.Collections.Generic.List<ReactingCenterStati>();
                foreach (string s in values)
                {
                    // The attribute's order becomes the drop-down order.
                    valueList.Add(FromString(s));
                }
                return new TypeConverter.StandardValuesCollection(valueList);
            }
        }

    }

	/// <summary>
	/// ReactingCenterTypeEditor
	/// </summary>	
	public class ReactingCenterTypeEditor : LocalizedEnumEditor
	{

		/// <summary>
		/// Overrides the translating method of the LocalizedEnum editor.
		/// </summary>
		/// <param name="Type">The Enum Type</param>
		/// <param name="Key">The name of the enum to translate</param>
		/// <returns>The translation for the given key, null if not found.</returns>
		public override string Translate(Type Type, string Key)
		{
			// Only the exact ReactingCenterStati type is translated here, in line with the
			// converter's check.
			if (Type == typeof (ReactingCenterStati))
			{
				return ReactingCenterTypeTranslator.Translate(Key);
			}
			else
			{
				return base.Translate(Type, Key);
			}

		}
	}
}
