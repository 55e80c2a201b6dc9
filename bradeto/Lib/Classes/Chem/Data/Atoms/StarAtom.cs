/// Class StarAtom

namespace bradeto.Lib.Classes.Chem.Data.Atoms
{
	/// <summary>
	/// An extended atom which can used in query structures. It represents an abstract atom.
	/// </summary>
	public class StarAtom : Atom
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public StarAtom()
		{
			// Every StarAtom gets this type at construction, so code that switches on atomType can
			// tell it apart from ordinary atoms.
			atomType = Atom.AtomTypes.StarAtom;
		}

		/// <summary>
		/// Generates a string representation of the atom.
		/// </summary>
		/// <returns>Returns the symbol of the atom.</returns>
		public override string ToString()
		{
			// Always "*", whatever the base-class fields hold.
			return "*";
		}

		public override object Clone()
		{
			// StarAtom adds no fields, so nothing is copied here beyond what base.Clone already
			// does.
			StarAtom clone = (StarAtom) base.Clone();
			return clone;
		}
	}
}
