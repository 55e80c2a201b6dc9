/*
 * Parses one fragment: an optional leading count, then element symbols, each optionally followed
 * by a count. For 2H2O it yields text 2, text H, subscript 2, text O; an empty result means no
 * symbol or number was found.
 */
using System;

namespace bradeto.app.chem.editor.Formula
{
	internal class Fragment : FormulaContainer
	{
		public static FormulaContainer ParseFragment(Parser parser)
		{
			Fragment fragment = new Fragment();
			if (parser.CurrentToken.Type == TokenType.Number)
			{
				fragment.Items.Add(new FormulaText(parser.CurrentToken.Value));
				parser.Next();
			}
			while (parser.CurrentToken.Type == TokenType.Symbol)
			{
				fragment.Items.Add(new FormulaText(parser.CurrentToken.Value));
				parser.Next();
				if (parser.CurrentToken.Type == TokenType.Number)
				{
					fragment.Items.Add(new FormulaSub(parser.CurrentToken.Value));
					parser.Next();
				}
			}
			return fragment;
		}
	}
}
