/*
 * Draws a reaction arrow as a line from the data's end position to its head position, with a
 * filled triangle at the head. Calculate fills lineActions and headPoints, which Draw and
 * BoundingShape read, so Calculate must run first.
 */
using System.Drawing;

using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.ReactionElements;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Drawing.DrawingHelpers;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.ReactionFigures {
	class Arrow : AbstractVisualObject {
        #region Constructor

		public Arrow(Sketch sketch, ArrowData arrowData):base(sketch, arrowData) {
		}

		#endregion
        #region Attributes (2)

        private LineActions lineActions = new LineActions();
        private System.Drawing.PointF[] headPoints = new System.Drawing.PointF[3];

        #endregion

        #region Properties (2)

        private ArrowData ArrowData {
            get { return (ArrowData)ObjectData; }
        }

        public override IEdgeShaped BoundingShape {
            get {
                RectangleF rectangle = lineActions.BoundingRectangleF;
                rectangle.Inflate(0.1f,0.1f);
                // The line bounds alone miss the width of the head, so they are united with the
                // triangle's bounds; the 0.1 inflation keeps a purely horizontal or vertical shaft
                // from giving zero height or width.
                RectangleF both=DrawingHelper.UnionRectangle(DrawingHelper.PointFsRectangle(headPoints),rectangle);
                return new Shapes.Rectangle(both);
            }
        }

        #endregion

        #region Methods (2)

        // Public Methods (2) 

        public override void Calculate() {
            base.Calculate();

            PointF p1 = ArrowData.EndPosition;
            PointF p2 = ArrowData.HeadPosition;
            
            lineActions.Clear();

            lineActions.Add( new LineAction( LineAction.Actions.Move, p1.DrawingPoint));
            lineActions.Add( new LineAction(  LineAction.Actions.Draw, p2.DrawingPoint));

            headPoints[0] = p2.DrawingPoint;
            // For p1 (0,0), p2 (10,0), head length 2 and head width 2: v shrinks to length 2
            // pointing back along the shaft, pp is (8,0), and the perpendicular of length 1 gives
            // base corners (8,1) and (8,-1).
            VectorF v = new VectorF(p2, p1);
            // A zero-length arrow has no direction, so the x axis is used instead, which keeps
            // LengthVector and AngleVector off a zero vector.
            if (v.Length == 0) v = new VectorF(1, 0);
            v = v.LengthVector(Sketch.ReactionConfiguration.ArrowHeadLength);
            PointF pp = p2 + v;
            VectorF v2 = new VectorF(p1, p2);
            if (v2.Length == 0) v2 = new VectorF(1, 0);
            v = v2.AngleVector(MathRoutines.Deg2Rad(90));
            v = v.LengthVector(0.5f * Sketch.ReactionConfiguration.ArrowHeadWidth);
            headPoints[1] = (pp + v).DrawingPoint;
            headPoints[2] = (pp - v).DrawingPoint;
        }

        public override void Draw() {
            base.Draw();

            Brush brush;
            // An empty data color means the configured arrow brush is used for both the line and
            // the head.
            if (ObjectData.Color.IsEmpty)
                brush = Sketch.ReactionConfiguration.ArrowBrush;
            else
                brush = new SolidBrush(ObjectData.Color);
            Pen pen = new Pen(brush, Sketch.ReactionConfiguration.ArrowWidth);
            lineActions.Draw(DrawGraphics, pen);

            DrawGraphics.FillPolygon(brush, headPoints);
            DrawGraphics.DrawPolygon(pen, headPoints);
        }

        #endregion
    }
}
