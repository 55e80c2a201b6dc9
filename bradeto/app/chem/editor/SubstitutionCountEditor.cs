/*
 * Dropdown editor that shows SubstitutionCounts keys with text from SubstitutionCountTranslator
 * and leaves every other enum type to the base LocalizedEnumEditor translation.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	public class SubstitutionCountEditor : LocalizedEnumEditor
	{
		public override string Translate(Type Type, string Key)
		{
			if (Type == typeof(SubstitutionCounts)) {
				return SubstitutionCountTranslator.Translate(Key);
			} else {
				return base.Translate(Type, Key);
			}
		}
	}
}
