/*
 * Localizes GeometricClassifications values and limits which of them a property grid offers. The
 * translator looks up resource strings, adding an "AccordDraw." key prefix when that settings flag
 * is on. The converter's value list comes from the EnumFilterConditionAttribute whose condition
 * matches the flag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;

namespace bradeto.app.chem.editor
{
    class GeometricClassificationTranslator
    {
        /// <summary>
        /// Any failure, including a failed resource lookup, gives null instead of an exception.
        /// </summary>
        internal static String Translate(String Key)
        {
            try
            {
                PropertyResourceManager resman = new PropertyResourceManager(typeof(GeometricClassificationTranslator));
                if (resman == null)
                    return null;
                if (AppSettings.Instance.IsAccordDraw)
                    return resman.GetString("AccordDraw." + Key);
                return resman.GetString(Key);
            }
            catch (Exception) { }
            return null;
        }
    }
    public class GeometricClassificationConverter : LocalizedEnumConverter
    {
        protected override String Translate(Object Value)
        {
            // Only GeometricClassifications values use the translator; other enums fall back to
            // the base converter.
            if (Value.GetType() == typeof(GeometricClassifications))
                return GeometricClassificationTranslator.Translate(Value.ToString());
            return base.Translate(Value);
        }

        /// <summary>
        /// Names that match no member give default(GeometricClassifications), the member with value
        /// zero.
        /// </summary>
        private GeometricClassifications FromString(String Value)
        {
            foreach (GeometricClassifications gc in Enum.GetValues(typeof(GeometricClassifications)))
                if (gc.ToString().Equals(Value))
                    return gc;
            return default(GeometricClassifications);
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Type EnumType = context.PropertyDescriptor.PropertyType;
            String Condition;
            // The condition string is compared with each attribute's Condition, so "AccordDraw"
            // and "!AccordDraw" pick different value lists.
            if (AppSettings.Instance.IsAccordDraw)
                Condition = "AccordDraw";
            else
                Condition = "!AccordDraw";

            EnumFilterConditionAttribute[] efcAttribs = (EnumFilterConditionAttribute[])
                EnumType.GetCustomAttributes(typeof(EnumFilterConditionAttribute), false);

            String[] Values = null;

            foreach (EnumFilterConditionAttribute efcAttrib in efcAttribs)
                if (efcAttrib.Condition.Equals(Condition))
                {
                    Values = efcAttrib.Values;
                    break;
                }

            // With no matching attribute, or an empty list, every member of the property's enum
            // type is offered.
            if (Values == null || Values.Length == 0)
                return new StandardValuesCollection(Enum.GetValues(EnumType));

            List<GeometricClassifications> gcList = new List<GeometricClassifications>();
            foreach(String Value in Values)
                gcList.Add(FromString(Value));
            return new StandardValuesCollection(gcList);
        }
    }
}
