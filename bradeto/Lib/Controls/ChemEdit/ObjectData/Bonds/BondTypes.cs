/*
 * Lists the kinds a bond can take: plain orders, stereo drawings, and query combinations of
 * several orders.
 */
namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds
{
	/// <summary>
	/// The types of a bond: orders, stereo bonds and the query combinations.
	/// </summary>
	public enum BondTypes
	{
		/// <summary>
		/// Members carry no explicit values, so they count from 0 in this order: Single is 0,
		/// SingleUp 9, DoubleOrAromatic 31.
		/// </summary>
		Single,
		Double,
		Triple,
		Quadruple,
		Aromatic,
		Dative,
		Any,
		None,
		Undefined,
		SingleUp,
		SingleUpHollow,
		SingleUpFromBoth,
		SingleDown,
		SingleDownFromBoth,
		SingleDownFromBothDashed,
		SingleEither,
		SingleEitherFromBoth,
		DoubleEither,
		DoublePureUnknown,
		SingleOrDouble,
		SingleOrTriple,
		SingleOrQuadruple,
		DoubleOrTriple,
		DoubleOrQuadruple,
		TripleOrQuadruple,
		SingleOrDoubleOrTriple,
		SingleOrDoubleOrQuadruple,
		SingleOrTripleOrQuadruple,
		DoubleOrTripleOrQuadruple,
		SingleOrDoubleOrTripleOrQuadruple,
		SingleOrAromatic,
		DoubleOrAromatic
	}
}
