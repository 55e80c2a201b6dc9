/*
 * Looks up a bond type's localized name in the string resources, keyed "AccordDraw." plus the key
 * in the AccordDraw edition and the plain key otherwise; any exception gives null.
 */
using System;
using System.Resources;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
  	internal class BondTypeTranslator
	{
		internal static string Translate(String Key)
		{
			try {
				System.Resources.ResourceManager resources = new PropertyResourceManager(typeof(BondTypeTranslator));
				if (resources == null)
					return null;
					
				if (AppSettings.Instance.IsAccordDraw) {
					return resources.GetString("AccordDraw." + Key);
				} else {
					return resources.GetString(Key);
				}
			}
			catch (Exception) {
			}
			return null;
		}
	}
}
