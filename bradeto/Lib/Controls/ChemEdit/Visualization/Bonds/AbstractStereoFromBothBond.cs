using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Base of the stereo bonds that stand for being placed both up and down:
	/// drawn as wide at both atoms.
	/// </summary>	
	internal abstract class AbstractStereoFromBothBond : AbstractBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		protected AbstractStereoFromBothBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		#region Bond adaption
		/// <summary>
		/// Indicates, whether the bond can adapt to another bond.
		/// </summary>
		public override bool CanAdaptTo
		{
			// Like the wedges, these bonds never reshape themselves to meet other bonds.
			get {return false;}
		}

		/// <summary>
		/// The way the ends of the bond adapt to the adjacent bonds.
		/// </summary>
		protected abstract BondAdaptionType AdaptionType { get; }
		#endregion

		#region Bond ends
		/// <summary>
		/// The first end of the bond.
		/// </summary>
		public override BondEnd FirstEnd
		{
			get
			{
				// Both ends use the same front type and the same two widths, so the bond is
				// equally wide at both atoms. Change both ends together or the symmetry is lost.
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
		/// The bounding shape of the bond.
		/// </summary>
		protected override IEdgeShaped BondBoundingShape
		{
			get
			{
				PointF p1 = FirstConnectingInfo.CenterConnectionPoint;
				PointF p2 = SecondConnectingInfo.CenterConnectionPoint;
				// The box is the stereo-from-both width plus one bond width, so it covers the full
				// span at either atom.
				return new RotatedRectangle(new LineF(p1, p2), Sketch.BondConfiguration.StereoBondFromBothWidth + Sketch.BondConfiguration.BondWidth);
			}
		}

		/// <summary>
		/// Neither atom of this bond may carry a dot.
		/// </summary>
		internal override bool IsDotAllowed(AbstractAtom atom)
		{
			return (false);
		}
		#endregion
	}
}
