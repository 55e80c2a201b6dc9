using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of the query bond "single or double or quadruple": a solid line, a dotted, a dash-dotted and a dotted line.
	/// Lines every alternative has are solid; a further line is dotted if the order it completes is allowed, dash-dotted if not.
	/// </summary>
	internal class SingleDoubleQuadrupleBond : AbstractQuadrupleBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public SingleDoubleQuadrupleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
			: base(owner, bondData, firstAtom, secondAtom)
		{
		}

		protected override ILineDrawing PrimaryLineDrawing
		{
			// Single, double and quadruple share only one line, so only this one is solid.
			get { return new SolidLineDrawing(); }
		}

		protected override ILineDrawing SecondaryLineDrawing
		{
			// The second line completes the allowed double bond, so it is dotted.
			get { return new ShortDottedLineDrawing(Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength); }
		}

		protected override ILineDrawing TertiaryLineDrawing
		{
			// The third line would complete a triple bond, which this query excludes, so it is
			// dash-dotted.
			get { return new LongShortDottedLineDrawing(Sketch.BondConfiguration.LongDottedLength, Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength); }
		}

		protected override ILineDrawing FourthLineDrawing
		{
			// The fourth line completes the allowed quadruple bond, so it is dotted.
			get { return new ShortDottedLineDrawing(Sketch.BondConfiguration.ShortDottedLength, Sketch.BondConfiguration.SpaceDottedLength); }
		}
	}
}
