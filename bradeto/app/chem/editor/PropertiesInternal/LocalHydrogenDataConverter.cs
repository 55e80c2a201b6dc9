/*
 * Shows local hydrogen, deuterium and tritium counts in the property grid as one line such as "H:
 * 1; D: 0; T: 0", using the culture's list separator. ConvertTo builds that text. ConvertFrom
 * parses it back into three integers, and CreateInstance takes the three values from sub-property
 * edits. Both get the target LocalHydrogenData objects from CreateLocalHydrogenData, write the
 * same counts into every one, and return the first. With several atoms selected, each of them
 * receives the values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;
using System.Collections.Generic;
using System.Globalization;

namespace bradeto.app.chem.editor.PropertiesInternal
{
    /// <summary>
    /// LocalHydrogenDataConverter	
    /// </summary>
    internal class LocalHydrogenDataConverter : LocalizedExpandableObjectConverter
    {
        /// <summary>
        /// Maps the grid's instance to the LocalHydrogenData objects to update. An array of
        /// PropertyBag is walked entry by entry, a single bag is unwrapped to its BaseObject, and a
        /// PSEAtomData gives one entry. Null input or any other object type gives null.
        /// </summary>
        private List<LocalHydrogenData> CreateLocalHydrogenData(object ParentInstance)
        {
            if (ParentInstance == null)
            {
                return null;
            }
            object o = ParentInstance;
            List<LocalHydrogenData> result = new List<LocalHydrogenData>();

            // This is the multi-selection case: the results from each bag are concatenated in
            // array order.
            if (o is PropertyBag[])
            {
                PropertyBag[] pbs = (PropertyBag[])o;
                foreach (var pb in pbs)
                {
                    result.AddRange(CreateLocalHydrogenData(pb));
                }
                return result;
            }
            if (o is PropertyBag)
            {
                o = ((PropertyBag)o).BaseObject;
            }
            if (o is PSEAtomData)
            {
                //"Abstract"
                var ado = ((PSEAtomData)o);
                LocalHydrogenData val = ado.LocalHydrogenCount;
                ado.LocalHydrogenCount = null;
                result.Add(ado.LocalHydrogenCount);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gibt einen Wert zurück, der angezeigt, ob es möglich ist, die Konvertierung von sourceType in diesen Konverter durchzuführen.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return (base.CanConvertFrom(context, sourceType));
        }
        /// <summary>
        /// Gibt einen Wert zurück, der angezeigt, ob es möglich ist, die Konvertierung von destinationType in sourceType durchzuführen.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// Konvertiert den angegebenen Wert in das Objekt, der von diesem Konverter dargestellt wird.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string text = ((string)value).Trim();
                // Blank or whitespace-only text clears the value to null instead of being parsed.
                if (text.Length == 0)
                {
                    return null; // null values are allowed
                }
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                try
                {
                    // the list separator for the given culture.
                    char sep = culture.TextInfo.ListSeparator[0];
                    // Split up the string.
                    string[] parts = ((string)text).Split(new char[] { sep });
                    // The array size comes from however many separator-delimited parts were typed,
                    // so the count check below sees the true number of entries.
                    var values = new int[parts.Length];

                    //Types are "powered" to find the converter to convert strings to int.
                    var Int32Converter = TypeDescriptor.GetConverter(typeof(int));
                    //Loop throw the array of strings and convert them.
                    for (int i = 0; i < values.Length; i++)
                    {
                        string s = parts[i];
                        // Everything up to and including the first colon is dropped, so "H: 2"
                        // becomes " 2". When there is no colon, IndexOf returns -1, the start
                        // index becomes 0, and "2" is kept whole.
                        s = s.Substring(s.IndexOf(":") + 1);
                        values[i] = (int)Int32Converter.ConvertFromString(context, culture, s);
                    }
                    // Only exactly three numbers are applied. For example, "H: 1; D: 2; T: 0" with
                    // separator ';' gives [1, 2, 0], that is hydrogen 1, deuterium 2 and tritium
                    // 0. Two or four parts fall through to null.
                    if (values.Length == 3)
                    {
                        var data = CreateLocalHydrogenData(context.Instance);
                        if (data == null || data.Count == 0)
                        {
                            return null;
                        }
                        foreach (LocalHydrogenData llh in data)
                        {
                            llh.LocalHydrogenCount = values[0];
                            llh.LocalDeuteriumCount = values[1];
                            llh.LocalTritiumCount = values[2];
                        }
                        // Every collected object already holds the new counts; the first one is
                        // the value handed back to the grid.
                        return data[0];
                    }
                }
                catch (Exception)
                {
                }
				// Parse failures, and the wrong number of parts, both end here, so the grid
				// receives null rather than an exception.
				return null;
            }
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Konvertiert den angegebenen Wert mit dem angegebenen Zieltyp in ein Objekt.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is LocalHydrogenData)
            {
                LocalHydrogenData llh = (LocalHydrogenData)value;
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                // The space after the separator still round-trips, because ConvertFrom splits on
                // only the separator's first character and then strips each part up to its colon.
                string sep = culture.TextInfo.ListSeparator + " ";
                NumberFormatInfo ni = culture.NumberFormat;
                string[] props = new string[3];
                int i = 0;
                // The "D" format prints plain integers, with a sign when negative and no grouping,
                // so ConvertFrom's integer parsing can read them back.
                props[i++] = "H: " + llh.LocalHydrogenCount.ToString("D", ni);
                props[i++] = "D: " + llh.LocalDeuteriumCount.ToString("D", ni);
                props[i++] = "T: " + llh.LocalTritiumCount.ToString("D", ni);
                return string.Join(sep, props);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            // The target objects come from the current selection, not from propertyValues. Without
            // a PSEAtomData behind the instance, nothing is created and null is returned.
            var data = CreateLocalHydrogenData(context.Instance);
            if (data == null || data.Count == 0)
            {
                return null;
            }
            foreach (LocalHydrogenData llh in data)
            {
                // The dictionary must hold boxed ints under these three property names; an absent
                // key makes the unboxing cast throw.
                llh.LocalHydrogenCount = (int)propertyValues["LocalHydrogenCount"];
                llh.LocalDeuteriumCount = (int)propertyValues["LocalDeuteriumCount"];
                llh.LocalTritiumCount = (int)propertyValues["LocalTritiumCount"];
            }
            return data[0];
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call CreateInstance whenever one of the three child
            // properties is edited.
            return true;
        }
    }
}
