using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Visualization.Atoms {
	/// <summary>
	/// The visual object of a query atom: draws its type as A, Q, X or M.
	/// </summary>
	internal class QueryAtom : AbstractPropAtom {
		//
		public QueryAtom(Sketch owner, QueryAtomData atomData)
			: base(owner, atomData) { }
		//
		private QueryAtomData AtomData { get { return (QueryAtomData)ObjectData; } }
		/// <summary>
		/// Maps the query type to the one-letter label drawn in place of an element symbol.
		/// </summary>
		private string Symbol {
			get {
				switch (AtomData.QueryAtomType) {
					case QueryAtomTypes.AnyButH: return "A";
					case QueryAtomTypes.AnyButHC: return "Q";
					case QueryAtomTypes.Halogens: return "X";
					case QueryAtomTypes.Metals: return "M";
					// Any other query type still gets a visible label, "?".
					default: return "?";
				}
			}
		}
		//
		protected override AbstractAtomPart MainSymbolPart { get { return new MainSymbol(this, Symbol); } }
		/// <summary>
		/// A query atom stands for several elements: no implicit hydrogens, only the local ones.
		/// </summary>
		protected override int HydrogenCount { get { return 0; } }
	}
}
