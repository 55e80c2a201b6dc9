/*
 * Rotates the current selection about the selection tool's center handle while the mouse moves, by
 * the angle swept from the initial mouse vector.
 */
using System;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Tools.SelectTool.Handles;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Tools.SelectTool
{
	internal class RotateSelectionState : AbstractSelectionTransformingState
	{
		private PointF center;
		private VectorF startVector;

		public RotateSelectionState(SelectTool selectTool) : base(selectTool)
		{
		}

		protected override void Initialize(PointF mousePos)
		{
			base.Initialize(mousePos);
			this.center = this.GetCenter();
			this.startVector = new VectorF(this.center, mousePos);
		}

		private PointF GetCenter()
		{
			foreach (AbstractHandle h in this.SelectTool.Handles)
			{
				if (h is CenterHandle) return h.Center;
			}
			// Without a center handle, the center is PointF.Null.
			return PointF.Null;
		}

		protected override TransformationF GetTransformation(PointF mousePos)
		{
			VectorF currentVector = new VectorF(this.center, mousePos);
			float angle = this.startVector.AngleTo (currentVector);

			// Only Ctrl pressed alone snaps the angle: 40° gives 40/15 ≈ 2.67, which rounds to 3,
			// so the angle becomes 45°.
			if (Control.ModifierKeys == Keys.Control) 
			{
				float mul = (float)System.Math.Round(angle/MathRoutines.Deg2Rad(15));
				angle = mul * MathRoutines.Deg2Rad(15);
			}

			TransformationF tr = new TransformationF();
			// Moving the center to the origin, rotating, then moving back turns the selection
			// about the center.
			tr.Translate(-this.center.X, -this.center.Y);
			tr.Rotate(angle);
			tr.Translate(this.center.X, this.center.Y);

			return tr;
		}

		public override void EditorDeactivated()
		{
			base.EditorDeactivated();
			// Losing the editor mid-operation cancels the pending rotation.
			if (this.SelectTool.CancelAvailable) this.SelectTool.CancelOperation();
		}
	}
}
