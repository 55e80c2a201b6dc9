using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.General;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// Representation of a quadruple bond: four solid lines.
	/// </summary>
	internal class QuadrupleBond : AbstractQuadrupleBond
	{
		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="owner">Owner of the bond</param>
		/// <param name="bondData">Data of the bond</param>
		/// <param name="firstAtom">First atom</param>
		/// <param name="secondAtom">Second atom</param>
		public QuadrupleBond(Sketch owner, BondData bondData, AbstractAtom firstAtom, AbstractAtom secondAtom)
			: base(owner, bondData, firstAtom, secondAtom)
		{
		}

		protected override ILineDrawing PrimaryLineDrawing
		{
			// Nothing is optional in a quadruple bond, so all four lines are solid. Each read
			// still allocates a new drawing.
			get { return new SolidLineDrawing(); }
		}

		protected override ILineDrawing SecondaryLineDrawing
		{
			get { return new SolidLineDrawing(); }
		}

		protected override ILineDrawing TertiaryLineDrawing
		{
			get { return new SolidLineDrawing(); }
		}

		protected override ILineDrawing FourthLineDrawing
		{
			get { return new SolidLineDrawing(); }
		}
	}
}
