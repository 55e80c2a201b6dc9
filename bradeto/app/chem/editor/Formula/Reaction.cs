/*
 * Parses a whole formula into molecules and '+' separators, with an optional arrow and a
 * right-hand side, and records whether an arrow was found.
 */
using System;

namespace bradeto.app.chem.editor.Formula
{
    internal class Reaction : FormulaContainer
    {
        private bool isReaction;

        internal bool IsReaction
        {
            get { return this.isReaction; }
        }
        
        /// <summary>
        /// Reads one side: an optional leading '+', then molecules joined by '+'. Empty molecules
        /// are skipped, but every '+' is kept as a separator item.
        /// </summary>
        private static void ParseSide(Reaction reaction, Parser parser)
        {
            if (parser.CurrentToken.Type == TokenType.Plus)
            {
                reaction.Items.Add(new TextSeparator(parser.CurrentToken.Value));
                parser.Next();
            }
            FormulaContainer molec = Molecule.ParseMolecule(parser);
            if (molec.Items.Count > 0)
            {
                reaction.Items.Add(molec);
            }
            while (parser.CurrentToken.Type == TokenType.Plus)
            {
                reaction.Items.Add(new TextSeparator(parser.CurrentToken.Value));
                parser.Next();
                molec = Molecule.ParseMolecule(parser);
                if (molec.Items.Count > 0)
                {
                    reaction.Items.Add(molec);
                }
            }
        }

        public static Reaction ParseReaction(Parser parser)
        {
            Reaction reaction = new Reaction();
            ParseSide(reaction, parser);
            if (parser.CurrentToken.Type == TokenType.Arrow)
            {
                reaction.Items.Add(new Arrow());
                reaction.isReaction = true;
                parser.Next();
                ParseSide(reaction,parser);
            }
            // Trailing input throws. EOL is measured by position, so this checks that no
            // characters remain after the last token read. For H2O-->H2+O2 the items are molecule,
            // arrow, molecule, '+', molecule.
            if (!parser.EOL) throw new FormulaException("Formula was not completely treated");
            return reaction;
        }
    }
}
