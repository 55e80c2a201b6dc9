/*
 * Draws a zigzag stereo bond between two atoms whose ends both have a front with left and right
 * corners. Both ends supply BondEndFront objects built from the stereo bond widths. CalculateBond
 * turns the resulting connecting infos into a single polyline that starts at the second center,
 * alternates between two side edges and ends at the first center. DrawBond strokes that polyline
 * with the bond pen before the base drawing.
 */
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
	internal class StereoEitherFromBothBond : AbstractStereoFromBothBond
	{
		private LineActions lineActions = new LineActions();		// lines of the bond

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoEitherFromBothBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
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

		#region Bond ends
		/// <summary>
		/// The first end of the bond.
		/// </summary>
		public override BondEnd FirstEnd
		{
			// A new BondEndFront is built on each read, taking the current widths from the
			// sketch's bond configuration.
			get
			{
				return new BondEndFront(this, AdaptionType, FirstRay, Sketch.BondConfiguration.StereoBondWidth, Sketch.BondConfiguration.StereoBondFromBothWidth);
			}
		}

		/// <summary>
		/// The second end of the bond.
		/// </summary>
		public override BondEnd SecondEnd
		{
			get
			{
				return new BondEndFront(this, AdaptionType, SecondRay, Sketch.BondConfiguration.StereoBondWidth, Sketch.BondConfiguration.StereoBondFromBothWidth);
			}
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

			// Both casts expect front connecting info; any other type throws InvalidCastException.
			ConnectingInfoFront cfrFirst = (ConnectingInfoFront)FirstConnectingInfo;
			ConnectingInfoFront cfrSecond = (ConnectingInfoFront)SecondConnectingInfo;

			PointF p1 = cfrFirst.CenterConnectionPoint;
			PointF p2 = cfrSecond.CenterConnectionPoint;
			PointF p3 = cfrFirst.Left;
			PointF p4 = cfrFirst.Right;
			PointF p5 = cfrSecond.Left;
			PointF p6 = cfrSecond.Right;

			lineActions.Add(new LineAction(LineAction.Actions.Move, p2.DrawingPoint));

			// Each side edge joins a corner of the first front to the opposite-named corner of the
			// second front, p3 to p6 and p4 to p5. The zigzag points lie on these two lines.
			StraightLineF slLeft = new StraightLineF(p3,p6);
			StraightLineF slRight = new StraightLineF(p4,p5);

			// Steps of length StereoBondEitherDist run from p2 back toward p1.
			VectorF vecDown = new VectorF(p1,p2);
			vecDown = -vecDown;
			vecDown = vecDown.LengthVector(Sketch.BondConfiguration.StereoBondEitherDist); 
			PointF pcheck = p2;
			float fLength = new VectorF(p2,p1).Length;

			VectorF vecDown2 = new VectorF(p1,p2);
			// Each sample line crosses the bond along the p1-to-p2 direction turned by 270
			// degrees.
			VectorF vecLeft = vecDown2.AngleVector(MathRoutines.Deg2Rad(270));

			// Samples start half a step from p2. For a bond 10 long with a distance of 3, they
			// fall at 1.5, 4.5 and 7.5 from p2, and 10.5 stops the loop.
			VectorF vecHalfStep = vecDown.LengthVector(0.5F*Sketch.BondConfiguration.StereoBondEitherDist);
			pcheck = pcheck + vecHalfStep;
			bool bFlipFlop = true;
			float fDone = new VectorF(p2,pcheck).Length;

			while (fDone <= fLength)
			{
				StraightLineF slHelper = new StraightLineF(pcheck,vecLeft);
				try
				{

					PointF pl = slHelper.Intersection(slLeft);
					PointF pr = slHelper.Intersection(slRight);

					// The first crossing found goes to the right edge, then the sides alternate. A
					// sample skipped by NoIntersectionException leaves bFlipFlop unchanged.
					if (bFlipFlop)
						lineActions.Add(new LineAction(LineAction.Actions.Draw, pr.DrawingPoint));
					else
						lineActions.Add(new LineAction(LineAction.Actions.Draw, pl.DrawingPoint));
					bFlipFlop = !bFlipFlop;
				}
				catch (NoIntersectionException)				{}

				pcheck = pcheck + vecDown;
				fDone = new VectorF(p2,pcheck).Length;
			}
			// The path ends at the first center regardless of how many samples were drawn. With
			// none, it is a single segment from p2 to p1.
			lineActions.Add(new LineAction(LineAction.Actions.Draw, p1.DrawingPoint));
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			// The base drawing runs after the zigzag, so it is painted on top of it.
			lineActions.Draw(DrawGraphics, BondPen);
			base.DrawBond ();
		}
		#endregion
	}
}
