using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a double bond of unknown geometry (a pure isomer, but which one is unknown): two dotted lines.
	/// </summary>
	internal class DoublePureUnknownBond : AbstractDoubleBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public DoublePureUnknownBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
			: base(owner, bondData, firstAtom, secondAtom)
		{
		}

		/// <summary>
		/// Neither line is certain in position, so both are short-dotted. This sets it apart from
		/// the long-dashed double-or-aromatic bond.
		/// </summary>
		protected override ILineDrawing PrimaryLineDrawing
		{
			get { return new ShortDottedLineDrawing(Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength); }
		}

		protected override ILineDrawing SecondaryLineDrawing
		{
			// This must match the primary line so both lines of the pair look the same.
			get { return new ShortDottedLineDrawing(Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength); }
		}
	}
}
