using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Base of the wedge shaped stereo bonds: narrow at the first atom, 
	/// as wide as a stereo bond at the second atom.
	/// </summary>	
	internal abstract class AbstractStereoBond : AbstractBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		protected AbstractStereoBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Indicates, whether the bond can adapt to another bond.
		/// </summary>
		public override bool CanAdaptTo
		{
			// Every wedge answers false here, whatever AdaptionType says, so no wedge is ever
			// reshaped to meet another bond.
			get {return false;}
		}

		/// <summary>
		/// The way the ends of the bond adapt to the adjacent bonds.
		/// </summary>
		protected abstract BondAdaptionType AdaptionType { get; }
		#endregion

		#region Bond ends
		/// <summary>
		/// The first end of the bond: the narrow end.
		/// </summary>
		public override BondEnd FirstEnd
		{
			get
			{
				// The narrow end is built from rays at the plain bond width, so the tip starts no
				// wider than an ordinary bond.
				return new BondEndRays(this, AdaptionType, FirstRay, Sketch.BondConfiguration.BondWidth);
			}
		}

		/// <summary>
		/// The second end of the bond: the wide end.
		/// </summary>
		public override BondEnd SecondEnd
		{
			get
			{
				// The wide end spans StereoBondWidth. WedgeOutline relies on this end producing a
				// ConnectingInfoFront.
				return new BondEndFront(this, AdaptionType, SecondRay, Sketch.BondConfiguration.BondWidth, Sketch.BondConfiguration.StereoBondWidth);
			}
		}
		#endregion

		#region Bond rigging
		/// <summary>
		/// The bounding shape of the bond.
		/// </summary>
		protected override IEdgeShaped BondBoundingShape
		{
			get
			{
				PointF p1 = FirstConnectingInfo.CenterConnectionPoint;
				PointF p2 = SecondConnectingInfo.CenterConnectionPoint;
				// The box is the wide end plus one bond width, so it encloses the whole wedge. For
				// example, 6 + 1 gives a box 7 wide around the centre line.
				return new RotatedRectangle(new LineF(p1, p2), Sketch.BondConfiguration.StereoBondWidth + Sketch.BondConfiguration.BondWidth);
			}
		}

		/// <summary>
		/// The outline of the wedge: the narrow end, the left corner, the center of the wide end
		/// (if the wide end has been adapted to the adjacent bonds) and the right corner.
		/// </summary>
		protected System.Drawing.PointF[] WedgeOutline
		{
			get
			{
				// These casts hold only while FirstEnd yields BondEndRays and SecondEnd yields
				// BondEndFront. Overriding either end with another type makes this throw
				// InvalidCastException.
				ConnectingInfoRays cfrFirst = (ConnectingInfoRays)FirstConnectingInfo;
				ConnectingInfoFront cfrSecond = (ConnectingInfoFront)SecondConnectingInfo;

				// An adapted wide end adds its centre as a fourth corner. Otherwise the outline is
				// a plain triangle of three points.
				if (cfrSecond.UseCenterConnectionPoint)
				{
					return new System.Drawing.PointF[] {
						cfrFirst.CenterConnectionPoint.DrawingPoint, cfrSecond.Left.DrawingPoint,
						cfrSecond.CenterConnectionPoint.DrawingPoint, cfrSecond.Right.DrawingPoint };
				}
				return new System.Drawing.PointF[] {
					cfrFirst.CenterConnectionPoint.DrawingPoint, cfrSecond.Left.DrawingPoint,
					cfrSecond.Right.DrawingPoint };
			}
		}

		/// <summary>
		/// Neither atom of a wedge may carry a dot.
		/// </summary>
		internal override bool IsDotAllowed(AbstractAtom atom)
		{
			return (false);
		}
		#endregion
	}
}
