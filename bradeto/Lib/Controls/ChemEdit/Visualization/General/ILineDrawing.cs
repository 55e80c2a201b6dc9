/*
 * Declares a contract that creates a line between two points, given a reference point and line
 * actions.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.General
{
	interface ILineDrawing
	{
		void Create(PointF p1, PointF p2, PointF refP, bradeto.Lib.Drawing.DrawingHelpers.LineActions lineActions);
	}
}
