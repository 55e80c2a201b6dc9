/*
 * Fetches the localized text for a substitution count key from this class's resources, prefixing
 * the key with "AccordDraw." while that setting is on; any exception yields null.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
  	internal class SubstitutionCountTranslator
	{
		internal static string Translate(String Key)
		{
			try {
				System.Resources.ResourceManager resources = new PropertyResourceManager(typeof(SubstitutionCountTranslator));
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
