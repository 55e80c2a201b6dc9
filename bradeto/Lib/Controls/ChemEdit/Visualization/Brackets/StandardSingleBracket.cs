/*
 * Draws the bracket as one open polyline: from the top hook end to Top, down to Bottom, then out
 * to the bottom hook end. Calculate rebuilds this path after the base has laid out the texts, and
 * Draw paints the texts first and then the path.
 */
using System;
using System.Drawing;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing.DrawingHelpers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Brackets
{
    internal class StandardSingleBracket : AbstractSingleBracket
    {
        LineActions brackets = new LineActions();

        public StandardSingleBracket(Sketch owner,
            PointF top, PointF bottom, string topText, string bottomText, bool isLeftBracket, AbstractBracket parent
        )
            : base(
            owner,
            top, bottom, topText, bottomText, isLeftBracket, parent)
        {
        }

        public override void Calculate()
        {
            base.Calculate();
            CalculateBracketLine();
        }

        private void CalculateBracketLine()
        {
            // Cleared so that repeated Calculate calls replace the path instead of appending a
            // second one.
            this.brackets.Clear();
            // Move positions the pen at the hook end without drawing, so the path starts there.
            brackets.Add(new LineAction(LineAction.Actions.Move, TopIndent.DrawingPoint));
            
            brackets.Add(new LineAction(LineAction.Actions.Draw, Top.DrawingPoint));
            
            brackets.Add(new LineAction(LineAction.Actions.Draw, Bottom.DrawingPoint));

            brackets.Add(new LineAction(LineAction.Actions.Draw, BottomIndent.DrawingPoint));
        }

        public override void Draw()
        {
            base.Draw();
            brackets.Draw(DrawGraphics, BracketPen);
        }
    }
}
