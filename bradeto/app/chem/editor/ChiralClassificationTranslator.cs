/*
 * Looks up the localized text for a chiral classification key in this class's resources, prefixing
 * the key with "AccordDraw." while that setting is on; any exception yields null.
 */
using System;
using System.Resources;
using System.ComponentModel.Design;

using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties;

namespace bradeto.app.chem.editor
{
  	internal class ChiralClassificationTranslator
	{
		internal static string Translate(String Key)
		{
			try {
				System.Resources.ResourceManager resources = new PropertyResourceManager(typeof(ChiralClassificationTranslator));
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
