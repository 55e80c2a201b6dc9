using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a query bond of any order: one dashed line of short dashes.
	/// </summary>
	internal class AnyBond : AbstractSingleBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public AnyBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
			: base(owner, bondData, firstAtom, secondAtom)
		{
		}

		protected override ILineDrawing LineDrawing
		{
			get
			{
				// A new drawing is made on every read, so changed dash and space lengths in
				// BondConfiguration apply on the next draw.
				return new ShortDottedLineDrawing(Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength);
			}
		}
	}
}
