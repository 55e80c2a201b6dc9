using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of an atom that is not in the periodic table: draws its symbol.
	/// </summary>
	internal class NonPSEAtom : AbstractPropAtom {
		//
		public NonPSEAtom(Sketch owner, NonPSEAtomData atomData)
			: base(owner, atomData) { }
		//
		private NonPSEAtomData AtomData { get { return (NonPSEAtomData)ObjectData; } }
		//
		protected override AbstractAtomPart MainSymbolPart { get { return new MainSymbol(this, AtomData.AtomSymbol); } }
		/// <summary>
		/// A non-PSE atom has no known valence: no implicit hydrogens, only the local ones.
		/// </summary>
		protected override int HydrogenCount { get { return 0; } }
	}
}
