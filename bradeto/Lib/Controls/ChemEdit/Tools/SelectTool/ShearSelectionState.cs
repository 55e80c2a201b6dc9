/*
 * Shears the selection while a shear handle is dragged. Initialize records the start point, the
 * original bounding size and the center of the edge opposite the grabbed handle. Each mouse move
 * then builds a shear about that fixed point, using the drag offset divided by the original size.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class ShearSelectionState : AbstractSelectionTransformingState
	{
		private enum ShearModes	{	Top, Bottom, Left, Right	}
		private ShearModes shearMode;
		private PointF refPoint;
		private PointF startPoint;
		private float orgWidth, orgHeight;


		public ShearSelectionState(SelectTool selectTool) : base(selectTool)
		{
		}

		protected override void Initialize(PointF mousePos)
		{
			base.Initialize (mousePos);
			this.startPoint = mousePos;

			Rectangle r = new Rectangle(this.SelectTool.SelectionWithoutFragments.BoundingRectangle);
			this.orgWidth = r.Width;
			this.orgHeight = r.Height;

			// Assumes the handle under the mouse is a ShearHandle; otherwise the cast fails.
			ShearHandle h = (ShearHandle) this.SelectTool.GetAboveHandle(mousePos);
			switch (h.Location)
			{
				case ShearHandle.Locations.Top:
					this.shearMode = ShearModes.Top;
					// The center of the opposite edge is the fixed point, so that edge stays in
					// place while the grabbed side moves.
					this.refPoint = r.BottomLine.Center;
					break;
				
				case ShearHandle.Locations.Bottom:
					this.shearMode = ShearModes.Bottom;
					this.refPoint = r.TopLine.Center;
					break;

				case ShearHandle.Locations.Left:
					this.shearMode = ShearModes.Left;
					this.refPoint = r.RightLine.Center;
					break;

				case ShearHandle.Locations.Right:
					this.shearMode = ShearModes.Right;
					this.refPoint = r.LeftLine.Center;
					break;
			}
		}

		protected override TransformationF GetTransformation(PointF mousePos)
		{
			if (this.shearMode == ShearModes.Top || this.shearMode == ShearModes.Bottom)
			{
				// A selection of zero height yields null instead of dividing by zero.
				if (orgHeight == 0) return null;
				VectorF v = mousePos - this.startPoint;
				// Dragging 20 units sideways on a selection 100 units high gives a factor of 0.2.
				float sx = v.X/this.orgHeight;
				// The top edge lies on the other side of its reference point than the bottom edge
				// does of its own, so the sign is flipped to give the same drag the same effect on
				// the grabbed edge.
				if (this.shearMode == ShearModes.Top) sx = -sx; 
				TransformationF tr = new TransformationF();
				tr.Translate(-this.refPoint.X, -this.refPoint.Y);
				tr.Shear(sx, 0);
				tr.Translate(this.refPoint.X, this.refPoint.Y);
				return tr;
			}
			else
			{
				if (orgWidth == 0) return null;
				VectorF v = mousePos - this.startPoint;
				float sy = v.Y/this.orgWidth;
				if (this.shearMode == ShearModes.Left) sy = -sy;
				TransformationF tr = new TransformationF();
				tr.Translate(-this.refPoint.X, -this.refPoint.Y);
				tr.Shear(0, sy);
				tr.Translate(this.refPoint.X, this.refPoint.Y);
				return tr;
			}
		}

		public override void EditorDeactivated()
		{
			base.EditorDeactivated ();
			if (this.SelectTool.CancelAvailable) this.SelectTool.CancelOperation();
		}
	}
}
