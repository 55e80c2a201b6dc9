/*
 * Draws the line as one solid stroke from p1 to p2, a Move then a Draw; refP is ignored.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.DrawingHelpers;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.General
{
    internal class SolidLineDrawing : ILineDrawing
    {
        public void Create(PointF p1, PointF p2, PointF refP, LineActions lineActions)
        {
            lineActions.Add(new LineAction(LineAction.Actions.Move, p1.DrawingPoint));
            lineActions.Add(new LineAction(LineAction.Actions.Draw, p2.DrawingPoint));
        }
    }
}
