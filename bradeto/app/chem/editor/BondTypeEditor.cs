using System;
using System.Drawing.Design;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	/// <summary>
	/// Shows the bond types in a drop-down list by their localized names
	/// </summary>
	public class BondTypeEditor : LocalizedEnumEditor
	{
		public override string Translate(Type Type, string Key)
		{
			// Only the BondTypes enum is listed through the bond translator; other enum types use
			// the base lookup.
			if (Type == typeof(BondTypes)) {
				return BondTypeTranslator.Translate(Key);
			} else {
				return base.Translate(Type, Key);
			}
		}
	}
}
