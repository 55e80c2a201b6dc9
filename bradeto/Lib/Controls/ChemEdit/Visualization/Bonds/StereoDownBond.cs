using System;
using System.Drawing;
using bradeto.Lib.Drawing;
using bradeto.Lib.Drawing.DrawingHelpers;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Classes.Math;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a connection
	/// </summary>	
	internal class StereoDownBond : AbstractStereoBond
	{
		/// <summary>
		/// Move/Draw pairs, one pair per hash stroke. Cleared and rebuilt on every CalculateBond.
		/// </summary>
		private LineActions lineActions = new LineActions();		// lines of the bond

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoDownBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Indicates, whether the bond can adapt to another bond.
		/// </summary>
		public override bool CanAdaptTo
		{
			get {return false;}
		}

		/// <summary>
		/// Returns BondAdaptionType.None. Manual adaption only.
		/// </summary>
		protected override BondAdaptionType AdaptionType
		{
			get	{return BondAdaptionType.None;} 
		}
		#endregion

		#region Bond rigging
		/// <summary>
		/// Calculate the bond.
		/// </summary>
		protected override void CalculateBond()
		{
			base.CalculateBond ();

			lineActions.Clear();

			// The first end must be a ray connection (the narrow tip) and the second a front (the
			// wide end). Any other kind throws InvalidCastException.
			ConnectingInfoRays cfrFirst = (ConnectingInfoRays)FirstConnectingInfo;
			ConnectingInfoFront cfrSecond = (ConnectingInfoFront)SecondConnectingInfo;

			PointF p1 = cfrFirst.CenterConnectionPoint;
			PointF p2 = cfrSecond.CenterConnectionPoint;
			PointF p3 = cfrSecond.Left;
			PointF p4 = cfrSecond.Right;

			// The two sides of the wedge, from the tip to the corners of the wide end.
			StraightLineF slLeft = new StraightLineF(p1,p3);
			StraightLineF slRight = new StraightLineF(p1,p4);

			VectorF vecDown = new VectorF(p1,p2);
			// Gap between strokes, measured along the bond.
			vecDown = vecDown.LengthVector(Sketch.BondConfiguration.StereoBondDownDist); 
			PointF p5 = p1;
			float fLength = new VectorF(p1,p2).Length;
			float fDone = 0;

			VectorF vecDown2 = new VectorF(p1,p2);
			// Perpendicular to the bond, so each stroke runs across the wedge.
			VectorF vecLeft = vecDown2.AngleVector(MathRoutines.Deg2Rad(270));
			VectorF vecOneStep = vecLeft.LengthVector(1);

			// Strokes start at the tip (fDone 0) and stop once past the wide end. A 30-unit bond
			// with a gap of 4 gets strokes at 0, 4, ..., 28, which is 8 strokes. The gap must be
			// positive, or p5 never moves.
			while (fDone <= fLength)
			{
				StraightLineF slHelper = new StraightLineF(p5,vecLeft);
				try
				{
					PointF pl;
					PointF pr;
					pl = slHelper.Intersection(slLeft);
					pr = slHelper.Intersection(slRight);
					float fDistLR = new VectorF(pl,pr).Length;

					// if very small, set to default width...
					if (fDistLR < 2)
					{
						// Near the tip the sides almost meet, so the stroke is widened to 2 units,
						// 1 on each side, to stay visible.
						pl = p5 + vecOneStep;
						pr = p5 - vecOneStep;
					}

					// add lines
					lineActions.Add(new LineAction(LineAction.Actions.Move, pl.DrawingPoint));
					lineActions.Add(new LineAction(LineAction.Actions.Draw, pr.DrawingPoint));
				}
				catch (NoIntersectionException)				{}

				// Runs even when the stroke was skipped, so a parallel helper line cannot stall
				// the loop.
				p5 = p5 + vecDown;
				VectorF vecHelper = new VectorF(p1,p5);
				fDone = vecHelper.Length;
			}
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			// Strokes go first, so whatever the base draws lies on top of them.
			lineActions.Draw(DrawGraphics, BondPen);
			base.DrawBond ();
		}

		internal override bool IsDotAllowed(AbstractAtom atom)
		{
			return (false);
		}

		#endregion
	}
}
