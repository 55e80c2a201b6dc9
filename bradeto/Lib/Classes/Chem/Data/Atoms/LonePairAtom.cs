/*
 * Models a lone pair as an atom that gets its lone-pair type tag when constructed, prints as "LP"
 * and is cloned by the base atom.
 */
namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	/// <summary>LonePairAtom represents lone pairs.</summary>
	public class LonePairAtom : Atom
	{
		/// <summary>Default constructor.</summary>
		public LonePairAtom()
		{
			atomType = AtomTypes.LonePairAtom;
		}

		/// <summary>Overridden.</summary>
		public override string ToString()
		{
			return "LP";
		}

		public override object Clone()
		{
			// This class adds no fields of its own, so the base clone supplies the whole copy.
			LonePairAtom clone = (LonePairAtom) base.Clone();
			return clone;
		}

	}
}
