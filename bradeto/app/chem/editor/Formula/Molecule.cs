/*
 * Parses fragments joined by '*' separators, as in CuSO4*5H2O. An empty first fragment returns an
 * empty molecule, which callers drop; fragments after a separator are added even when empty.
 */
using System;

namespace bradeto.app.chem.editor.Formula
{
	internal class Molecule : FormulaContainer
	{
		public static FormulaContainer ParseMolecule(Parser parser)
		{
			Molecule molecule = new Molecule();
			FormulaContainer fragment = Fragment.ParseFragment(parser);
			if (fragment.Items.Count == 0) return molecule;
			molecule.Items.Add(fragment);
			while (parser.CurrentToken.Type == TokenType.MoleculeSeparator)
			{
				molecule.Items.Add(new TextSeparator(parser.CurrentToken.Value));
				parser.Next();
				molecule.Items.Add(Fragment.ParseFragment(parser));
			}
			return molecule;
		}
	}
}
