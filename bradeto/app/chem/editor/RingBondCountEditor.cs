/*
 * Gets the drop-down editor's display text for RingBondCounts keys from RingBondCountTranslator
 * and leaves other enum types to the base LocalizedEnumEditor translation.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
    public class RingBondCountEditor : LocalizedEnumEditor
    {
        public override String Translate(Type Type, String Key)
        {
            if (Type == typeof(RingBondCounts)) return RingBondCountTranslator.Translate(Key);
            return base.Translate(Type, Key);
        }

    }
}
