/*
 * Shows RingBondCounts values in a property grid under localized names and limits the offered
 * choices to a list chosen by the current AccordDraw setting. Translation of RingBondCounts goes
 * through RingBondCountTranslator, while other enum types use the base converter. The choice list
 * comes from an EnumFilterConditionAttribute on the property's enum type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
    public class RingBondCountConverter : LocalizedEnumConverter
    {
        protected override String Translate(Object Value)
        {
            if (Value.GetType() == typeof(RingBondCounts)) return RingBondCountTranslator.Translate(Value.ToString());
            return base.Translate(Value);
        }

        private RingBondCounts FromString(String Value)
        {
            // Matches member names exactly and case-sensitively.
            foreach (RingBondCounts Item in Enum.GetValues(typeof(RingBondCounts))) if (Item.ToString().Equals(Value)) return Item;
            // A name that matches no member yields 0 instead of throwing.
            return 0;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Type EnumType = context.PropertyDescriptor.PropertyType;
            String Condition;
            // The condition text must equal an attribute's Condition exactly, for example
            // "AccordDraw" or "!AccordDraw".
            if (AppSettings.Instance.IsAccordDraw) Condition = "AccordDraw";
            else Condition = "!AccordDraw";
            EnumFilterConditionAttribute[] ConditionList = (EnumFilterConditionAttribute[])EnumType.GetCustomAttributes(typeof(EnumFilterConditionAttribute), false);
            String[] EnumValues = null;
            // Only the first attribute whose condition matches is used.
            foreach (EnumFilterConditionAttribute Item in ConditionList) if (Item.Condition.Equals(Condition)) { EnumValues = Item.Values; break; }
            // With no matching attribute or an empty Values list, every value of the enum type is
            // offered.
            if (EnumValues == null || EnumValues.Length == 0) return new StandardValuesCollection(Enum.GetValues(EnumType));
            else
            {
                List<RingBondCounts> Result = new List<RingBondCounts>();
                // Choices keep the order given in the attribute's Values.
                foreach (String EnumValue in EnumValues) Result.Add(FromString(EnumValue));
                return new StandardValuesCollection(Result);
            }
        }
    }
}
