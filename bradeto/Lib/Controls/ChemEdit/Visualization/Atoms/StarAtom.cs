using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of a star atom: draws "*".
	/// </summary>
	internal class StarAtom : AbstractAtom {
		//
		private AbstractAtomPart symbolPart = null;
		//
		public StarAtom(Sketch owner, StarAtomData atomData)
			: base(owner, atomData) { }
		//
		public override bool ConnectToCenter { get { return false; } }
		/// <summary>
		/// Returns a new copy of the symbol's bounding shape.
		/// </summary>
		public override IEdgeShaped BoundingShape { get { return symbolPart == null ? null : symbolPart.BoundingShape; } }
		//
		public override void Calculate() {
			base.Calculate();
			// Rebuilt on every Calculate so BoundingShape follows the atom's current position.
			symbolPart = new MainSymbol(this, "*");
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
