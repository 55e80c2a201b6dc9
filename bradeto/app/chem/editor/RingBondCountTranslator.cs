/*
 * Finds display text for a RingBondCounts key in this class's resources. When AccordDraw is on, it
 * looks up the key with an "AccordDraw." prefix.
 */
using System;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
    internal class RingBondCountTranslator
    {
        internal static String Translate(String Key)
        {
            try
            {
                PropertyResourceManager Manager = new PropertyResourceManager(typeof(RingBondCountTranslator));
                if (Manager == null) return null;
                if (AppSettings.Instance.IsAccordDraw) return Manager.GetString("AccordDraw." + Key);
                return Manager.GetString(Key);
            }
            catch (Exception) { }
            return null;
        }
    }
}
