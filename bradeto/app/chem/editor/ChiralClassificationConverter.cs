/*
 * Supplies localized display text and a filtered dropdown list for the ChiralClassifications enum
 * in property grids. Translate hands values of that enum to ChiralClassificationTranslator and
 * leaves every other type to the base converter. GetStandardValues picks the
 * EnumFilterConditionAttribute on the property's type whose Condition matches the current
 * AccordDraw setting, and maps the value names it lists back to enum members through FromString.
 * Without a matching filter, every value of the enum is offered.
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
	/// Converts chiral classification values to and from localized strings
	/// </summary>
	public class ChiralClassificationConverter : LocalizedEnumConverter
	{
		protected override string Translate(object Value)
		{
			if (Value.GetType() == typeof(bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications)) {
				return ChiralClassificationTranslator.Translate(Value.ToString());
			} else {
				return base.Translate(Value);
			}
		}
		
		/// <summary>
		/// Matches by exact, case-sensitive name; an unknown name returns 0 converted to the enum,
		/// so a misspelled entry in a filter list shows up as that value instead of raising an
		/// error.
		/// </summary>
		private bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications FromString(string Value)
		{
			foreach (bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications v in Enum.GetValues(typeof(bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications))) {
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
			// The condition string must equal the attribute's Condition text exactly, e.g.
			// "!AccordDraw" while the setting is off.
			if (AppSettings.Instance.IsAccordDraw) {
				condition = "AccordDraw";
			} else {
				condition = "!AccordDraw";
			}
			
			// Only attributes declared directly on the property type count, since inherit is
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
				List<bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications> items = new List<bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.ChiralClassifications>();
				foreach (string value in values) {
					items.Add(FromString(value));
				}
				return new StandardValuesCollection(items);
			}			
		}
	}
}
