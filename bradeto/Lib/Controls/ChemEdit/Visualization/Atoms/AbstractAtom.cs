using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of an atom: base of all visual atoms; tells the bonds where to connect.
	/// </summary>
	internal abstract class AbstractAtom : AbstractVisualObject {
		//
		protected AbstractAtom(Sketch owner, AbstractAtomBaseData atomData)
			: base(owner, atomData) { }
		//
		public AbstractAtomBaseData AbstractAtomBaseData { get { return (AbstractAtomBaseData)ObjectData; } }
		/// <summary>True if bonds connect to the atom's center, i.e. no symbol is drawn there.</summary>
		public virtual bool ConnectToCenter { get { return true; } }
		public bool IsHotSpot { get { return AbstractAtomBaseData.IsHotSpot; } }
		//
		/// <summary>Gets the bonds next to the given one around this atom, clockwise and anticlockwise.</summary>
		public void GetAdjacentBondsTo(AbstractBond bond, out AbstractBond clockwiseBond, out AbstractBond anticlockwiseBond) {
			BondData clockwise, anticlockwise;
			AbstractAtomBaseData.GetAdjacentBondsTo(bond.BondData, out clockwise, out anticlockwise);
			// A neighbour that is null on either side stays null instead of being looked up as a
			// visual object.
			clockwiseBond = clockwise == null ? null : (AbstractBond)Sketch.GetVisualObjectOf(clockwise);
			anticlockwiseBond = anticlockwise == null ? null : (AbstractBond)Sketch.GetVisualObjectOf(anticlockwise);
		}
		/// <summary>Gets the bonds next to the given one around this atom, clockwise and anticlockwise,
		/// among those the given bond can adapt its end to.</summary>
		public void GetAdaptableAdjacentBondsTo(AbstractBond bond, out AbstractBond clockwiseBond, out AbstractBond anticlockwiseBond) {
			clockwiseBond = null;
			anticlockwiseBond = null;
			// Starting at float.MaxValue means the first adaptable partner always wins. If no
			// partner qualifies, both outputs stay null.
			float clockwiseAngle = float.MaxValue;
			float anticlockwiseAngle = float.MaxValue;
			for (int i = 0; i < AbstractAtomBaseData.ConnectedBondCount; i++) {
				BondData partner = AbstractAtomBaseData.GetConnectedBond(i);
				// The bond itself is skipped. Partners without a visual object, or that cannot
				// adapt, are ignored.
				if (partner == bond.BondData) continue;
				AbstractBond partnerBond = (AbstractBond)Sketch.GetVisualObjectOf(partner);
				if (partnerBond == null || !partnerBond.CanAdaptTo) continue;
				float angle = AbstractAtomBaseData.GetBondAngle(bond.BondData, partner);
				// The angle one way round is 2π minus the angle the other way. For example, a
				// partner at 1 rad one way is about 5.28 rad the other way, so one pass finds the
				// nearest partner on each side.
				float conjAngle = (float)(2 * System.Math.PI) - angle;
				if (angle < clockwiseAngle) {
					clockwiseBond = partnerBond;
					clockwiseAngle = angle;
				}
				if (conjAngle < anticlockwiseAngle) {
					anticlockwiseBond = partnerBond;
					anticlockwiseAngle = conjAngle;
				}
			}
		}
	}
}
