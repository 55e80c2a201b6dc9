namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The radical state of an atom.
	/// </summary>
	public enum RadicalTypes
	{
		/// <summary>
		/// ConvertRadicalType maps each member to ChemAtom; unlisted values become None.
		/// </summary>
		None,
		Singlet,
		Doublet,
		Triplet
	}
}
