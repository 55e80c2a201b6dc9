/*
 * Gives the SubstitutionCounts enum localized display text through SubstitutionCountTranslator and
 * limits its property-grid dropdown. GetStandardValues looks on the property's type for an
 * EnumFilterConditionAttribute whose Condition equals "AccordDraw" or "!AccordDraw" according to
 * the current setting, and converts the names it lists to enum values with FromString. Without
 * such a filter, or with an empty list, all values are offered.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Converts substitution count values to and from localized strings
	/// </summary>
	public class SubstitutionCountConverter : LocalizedEnumConverter
	{
		protected override string Translate(object Value)
		{
			if (Value.GetType() == typeof(SubstitutionCounts)) {
				return SubstitutionCountTranslator.Translate(Value.ToString());
			} else {
				return base.Translate(Value);
			}
		}
		
		/// <summary>
		/// Exact, case-sensitive name match; an unmatched name returns 0 converted to
		/// SubstitutionCounts, so a typo in a filter list appears as that value.
		/// </summary>
		private SubstitutionCounts FromString(string Value)
		{
			foreach (SubstitutionCounts v in Enum.GetValues(typeof(SubstitutionCounts))) {
				if (v.ToString().Equals(Value)) {
					return v;
				}
			}
			return 0;
		}

		/// <summary>
		/// Overrides <see cref="TypeConverter.GetStandardValues"/>
		/// <para>
		/// Fills dropdown with the values allowed by the matching filter condition.
		/// </para>
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			Type type = context.PropertyDescriptor.PropertyType;
			string condition;
			if (AppSettings.Instance.IsAccordDraw) {
				condition = "AccordDraw";
			} else {
				condition = "!AccordDraw";
			}
			
			// Only attributes declared directly on the property type are read, since inherit is
			// false, and the first matching one wins.
			EnumFilterConditionAttribute[] attributes = (EnumFilterConditionAttribute[])type.GetCustomAttributes(typeof(EnumFilterConditionAttribute), false);
			string[] values = null;
			foreach (EnumFilterConditionAttribute attribute in attributes) {
				if (attribute.Condition.Equals(condition)) {
					values = attribute.Values;
					break;
				}
			}
			
			if ((values == null) || (values.Length == 0)) {
				// no filter found
				return new StandardValuesCollection(Enum.GetValues(type));
			} else {
				List<SubstitutionCounts> items = new List<SubstitutionCounts>();
				foreach (string value in values) {
					items.Add(FromString(value));
				}
				return new StandardValuesCollection(items);
			}			
		}
	}
}
