/*
 * Sends keys of the GeometricClassifications enum to its own translator and leaves every other
 * enum type to the base localized editor.
 */
using System;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;

namespace bradeto.app.chem.editor
{
    /// <summary>
    /// localizes the editor to the translator
    /// </summary>
    public class GeometricClassificationEditor : LocalizedEnumEditor
    {
        public override string Translate(Type Type, string Key)
        {
            if (Type == typeof(GeometricClassifications))
            {
                // The key is passed through unchanged; the specific translator resolves its
                // display text.
                return GeometricClassificationTranslator.Translate(Key);
            }
            return base.Translate(Type, Key);
        }
    }
}
