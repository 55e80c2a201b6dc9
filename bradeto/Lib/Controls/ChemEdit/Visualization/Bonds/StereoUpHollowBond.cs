using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a hollow stereo up bond: an open wedge.
	/// </summary>	
	internal class StereoUpHollowBond : StereoUpBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public StereoUpHollowBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom) : 
			base(owner, bondData, firstAtom, secondAtom)
		{
		}

		/// <summary>
		/// The wedge is drawn as its outline only.
		/// </summary>
		protected override bool Filled
		{
			// StereoUpBond then skips the fill. The outline is still stroked with round joins.
			get { return false; }
		}
	}
}
