using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Bonds
{
	/// <summary>
	/// The side state of a double bond (center, left or right): gives the bond ends,
	/// the two lines and the bounding shape of the double bond it belongs to.
	/// </summary>
	internal abstract class AbstractDoubleBondState
	{
		/// <summary>
		/// The double bond this state belongs to.
		/// </summary>
		protected AbstractDoubleBond context;

		/// <summary>
		/// Create.
		/// </summary>
		/// <param name="context">The double bond this state belongs to</param>
		protected AbstractDoubleBondState(AbstractDoubleBond context)
		{
			// Every other member reads through this reference, so it has to be set for the state
			// to work.
			this.context = context;
		}

		/// <summary>
		/// The width of a bond line.
		/// </summary>
		protected float WidthPixel
		{
			// Read from the sketch's bond configuration on each access, so a changed width applies
			// without recreating the state.
			get { return context.Sketch.BondConfiguration.BondWidth; }
		}

		/// <summary>
		/// The distance of the two lines of the double bond.
		/// </summary>
		protected float DistancePixel
		{
			// Also read on each access, so a changed double bond distance takes effect in the next
			// line calculation.
			get { return context.Sketch.BondConfiguration.DoubleBondDistance; }
		}

		/// <summary>
		/// The first end of the bond.
		/// </summary>
		public abstract BondEnd FirstEnd { get; }

		/// <summary>
		/// The second end of the bond.
		/// </summary>
		public abstract BondEnd SecondEnd { get; }

		/// <summary>
		/// The primary line, clipped at the atoms.
		/// </summary>
		public abstract LineF PrimaryLine { get; }

		/// <summary>
		/// The secondary line, clipped at the atoms.
		/// </summary>
		public abstract LineF SecondaryLine { get; }

		/// <summary>
		/// The bounding shape of the double bond.
		/// </summary>
		public abstract IEdgeShaped BoundingShape { get; }
	}
}
