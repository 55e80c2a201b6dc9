/*
 * Rubber-band deletion. A press records the start corner. Dragging past the move threshold starts
 * a translucent rectangle in the selection colour. The release deletes every object the container
 * finds inside the rectangle from the start to the release point, as one undoable action.
 * PostSketchCalculate invalidates the old rectangle and, once moving, the new one, so the overlay
 * is both erased and redrawn.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using System.Drawing;
using System.Windows.Forms;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using Point = System.Drawing.Point;

namespace bradeto.Lib.Controls.ChemEdit.Tools.RubberTool
{
	internal class DeleteObjectsState: AbstractToolState
	{
		private PointF start;
		private PointF lastPos;
		private bool movingStarted;
		private Shapes.Rectangle rectangle;
		/// <summary>
		/// True when finished.
		/// </summary>
		private bool finished;

		public DeleteObjectsState(RubberTool tool)
			: base(tool)
		{
		}

		public override void MouseDown(MouseEventArgs e, PointF lp)
		{
			base.MouseDown(e, lp);
			finished =false;
			start = lp;
			lastPos = lp;
		}

		public override void MouseDrag(MouseEventArgs e, PointF lp)
		{
			base.MouseDrag(e, lp);
			if (!movingStarted)
			{
				// The threshold is checked against the mouse's screen position, not the logical
				// point.
				if (MovedFarEnough(new Point(e.X, e.Y)))
				{
					movingStarted = true;
					ParentTool.CalculateAndUpdate();
				}
			}
			else
			{
				if (lp != lastPos)
				{
					ParentTool.CalculateAndUpdate();
				}
			}
			lastPos = lp;
		}

		public override void MouseUp(MouseEventArgs e, PointF lp)
		{
			// finished stops a second deletion and lets CancelOperation stop the release from
			// deleting anything.
			if (!finished)
			{
				finished = true;
				System.Collections.Generic.ICollection<AbstractObjectData> odColl = ParentTool.Sketch.MainDataObjectContainer.GetObjectsInShape(
					new Shapes.Rectangle(start, lp));
				// An empty region performs no action, so no empty undo entry is added.
				if (odColl.Count>0)
				{
					IAction action = new DeleteObjectDataEnumerationAction(ParentTool.Sketch, odColl);
					ParentTool.PerformUndoableUserAction(action);
				}
			}
			ParentTool.CalculateAndUpdate();
		}

		public override bool CancelAvailable
		{
			get
			{
				return true;
			}
		}

		public override void CancelOperation()
		{
			base.CancelOperation();
			finished = true;
			ParentTool.CalculateAndUpdate();
		}

		private void InvalidateRectangle()
		{
			if (rectangle != null)
			{
				Shapes.Rectangle rect = (Shapes.Rectangle)rectangle.Clone();
				// Inflated by 10 units so the repaint also covers a margin around the rectangle's
				// edge.
				rect.Inflate(10f);
				ParentTool.Editor.Invalidate(rect);
			}
		}

		public override void PostSketchCalculate()
		{
			base.PostSketchCalculate ();
			InvalidateRectangle();
			if (movingStarted)
			{
				rectangle = new Shapes.Rectangle(start, lastPos);
				InvalidateRectangle();
			}
		}

		public override void PostSketchDraw(Graphics drawGraphics, Shapes.Rectangle clipRectangle)
		{
			base.PostSketchDraw(drawGraphics, clipRectangle);
			// Once the gesture is released or cancelled, the rectangle is no longer drawn.
			if ((rectangle!=null)&&(!finished))
			{
				Color color = Color.FromArgb(128, ParentTool.Editor.EditConfiguration.SelectionColor);
				drawGraphics.FillRectangle(new SolidBrush(color), rectangle.DrawingRectangleF);
			}
		}
	}
}
