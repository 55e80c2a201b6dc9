/*
 * Base for bonds drawn as one line between the two atoms' center connection points. CalculateBond
 * rebuilds the cached line actions through the subclass's LineDrawing and then the bounding
 * rectangle, and DrawBond replays those actions with the bond pen. So CalculateBond must run
 * before DrawBond and before BondBoundingShape is read, since the shape stays null until then.
 */
using System;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;
using LineF = bradeto.Lib.Classes.Math.Math2D.LineF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	internal abstract class AbstractSingleBond : AbstractBond
	{
		#region abstract

		protected abstract ILineDrawing LineDrawing { get; }

		#endregion

		#region private 

        private IEdgeShaped boundingShape;
		private LineActions lineActions = new LineActions();

		#endregion

		protected AbstractSingleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
 : base(owner, bondData, firstAtom, secondAtom)
		{
		}

		public override BondEnd FirstEnd
		{
			get
			{
				// Both ends are plain rays with no adaption, sized by the sketch's configured bond
				// width.
				return new BondEndRays(this, BondAdaptionType.None, FirstRay, Sketch.BondConfiguration.BondWidth);
			}
		}

		public override BondEnd SecondEnd
		{
			get
			{
				return new BondEndRays(this, BondAdaptionType.None, SecondRay, Sketch.BondConfiguration.BondWidth);
			}
		}

		public override bool CanAdaptTo
		{
			get { return true; }
		}

		private void SetBoundingShape()
		{
			PointF FirstPoint = FirstConnectingInfo.CenterConnectionPoint;
			PointF SecondPoint = SecondConnectingInfo.CenterConnectionPoint;

			// Both extents of the rectangle around the center line are half the configured bond
			// width.
			boundingShape = new RotatedRectangle(
				new LineF(FirstPoint, SecondPoint),
				0.5f * Sketch.BondConfiguration.BondWidth,
				0.5f * Sketch.BondConfiguration.BondWidth);
		}

		protected override IEdgeShaped BondBoundingShape
		{
			get
			{
				// Returns a clone, so callers cannot alter the cached shape.
				return (IEdgeShaped)boundingShape.Clone();
			}
		}

		protected override void CalculateBond()
		{
			base.CalculateBond();

			// Cleared first so that the recalculation replaces the previous line segments instead
			// of appending to them.
			lineActions.Clear();

			LineDrawing.Create(
				FirstConnectingInfo.CenterConnectionPoint,
				SecondConnectingInfo.CenterConnectionPoint,
				FirstConnectingInfo.CenterConnectionPoint,
				lineActions
				);

            SetBoundingShape();
		}

		protected override void DrawBond()
		{
			lineActions.Draw(DrawGraphics, BondPen);
			
			base.DrawBond();
		}

		internal override bool IsDotAllowed(AbstractAtom atom)
		{
			return true;
		}
	}
}
