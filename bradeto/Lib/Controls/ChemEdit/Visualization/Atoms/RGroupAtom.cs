using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of an R-group atom: draws "R" and its number, e.g. "R1".
	/// </summary>
	internal class RGroupAtom : AbstractAtom {
		//
		private AbstractAtomPart symbolPart = null;
		//
		public RGroupAtom(Sketch owner, RGroupAtomData atomData)
			: base(owner, atomData) { }
		//
		private RGroupAtomData AtomData { get { return (RGroupAtomData)ObjectData; } }
		//
		public override bool ConnectToCenter { get { return false; } }
		/// <summary>
		/// Returns a new copy of the symbol's bounding shape.
		/// </summary>
		public override IEdgeShaped BoundingShape { get { return symbolPart == null ? null : symbolPart.BoundingShape; } }
		//
		public override void Calculate() {
			base.Calculate();
			// The symbol part is rebuilt on every Calculate, so a changed number shows at once;
			// e.g. RGroupNumber 3 gives "R3".
			symbolPart = new MainSymbol(this, "R" + AtomData.RGroupNumber.ToString());
			symbolPart.Calculate();
		}
		//
		public override void Draw() {
			base.Draw();
			// Requires a prior Calculate, because symbolPart stays null until then.
			symbolPart.Draw();
		}
	}
}
