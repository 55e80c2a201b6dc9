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
	internal class StereoDownFromBothDashedBond : AbstractStereoFromBothBond
	{
		private LineActions lineActions = new LineActions();		// lines of the bond

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoDownFromBothDashedBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Indicates, whether the bond can adapt to another bond.
		/// </summary>
		public override bool CanAdaptTo
		{
			// Adaption is ruled out, and AdaptionType below matches it.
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
			get
			{
				// A new end object is built on every read, so it reflects the current FirstRay and
				// stereo bond width.
				return new BondEndRays(this, AdaptionType, FirstRay, Sketch.BondConfiguration.StereoBondWidth);
			}
		}

		/// <summary>
		/// The second end of the bond.
		/// </summary>
		public override BondEnd SecondEnd
		{
			get
			{
				return new BondEndRays(this, AdaptionType, SecondRay, Sketch.BondConfiguration.StereoBondWidth);
			}
		}

		#endregion


		#region Bond rigging
		/// <summary>
		/// Calculate the bond.
		/// </summary>
		protected override void CalculateBond()
		{
			// Runs before the casts below, which read FirstConnectingInfo and
			// SecondConnectingInfo.
			base.CalculateBond ();

			// Cleared first so that recalculating does not add a second set of dashes to the old
			// ones.
			lineActions.Clear();

			// A hard cast that throws InvalidCastException if the connecting info is not ray
			// based.
			ConnectingInfoRays cfrFirst = (ConnectingInfoRays)FirstConnectingInfo;
			ConnectingInfoRays cfrSecond = (ConnectingInfoRays)SecondConnectingInfo;

			PointF p1 = cfrFirst.CenterConnectionPoint;
			PointF p2 = cfrSecond.CenterConnectionPoint;

			// use general dashed line drawing
			LongDottedLineDrawing aDotHelper = new LongDottedLineDrawing(Sketch.Configuration.BondConfiguration.LongDottedLength, Sketch.Configuration.BondConfiguration.SpaceDottedLength);
			aDotHelper.Create(p1, p2, p1, lineActions);
		}

		/// <summary>
		/// Draw
		/// </summary>
		protected override void DrawBond()
		{
			// The dashes are drawn before the base drawing, which therefore paints over them.
			lineActions.Draw(DrawGraphics, BondPen);
			base.DrawBond ();
		}

		#endregion
	}
}
