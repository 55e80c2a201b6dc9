/*
 * Parses a formula or reaction string and lays it out for drawing. The parsed Reaction is wrapped
 * in a SuperReaction, which can add a row of molecule labels. Precalc must run before
 * BoundingRectangleF or DrawPrecalced, because positions are computed there.
 */
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using System.Drawing;

namespace bradeto.app.chem.editor.Formula
{
    internal class Formula : IRectangleFBounded
    {
        private SuperReaction reaction;

        internal Formula(string formula)
        {
            var parser = new Parser(formula);
            Reaction reaction;
            try
            {
                reaction = Reaction.ParseReaction(parser);
            }
            catch
            {
                reaction = new Reaction();
            }
            this.reaction = new SuperReaction(reaction);
        }

        internal bool IsReaction
        {
            get
            {
                return this.reaction.IsReaction;
            }
        }

        internal void Precalc(Graphics g, FormulaMassConfiguration conf)
        {
            // Layout starts at x 0, on the baseline that centres the formula font on y 0.
            float baseLine = TextHelper.GetAlignedBaseLine(g, conf.formulaFont, 0, YAlignments.Center);
            this.reaction.Set(g, conf, 0, baseLine);
        }

        #region IRectangleFBounded Members

        public RectangleF BoundingRectangleF
        {
            get
            {
                return reaction.BoundingRectangleF;
            }
        }

        #endregion

        internal void DrawPrecalced(System.Drawing.Graphics g, FormulaMassConfiguration conf)
        {
            reaction.Draw(g, conf);
        }
    }
}
