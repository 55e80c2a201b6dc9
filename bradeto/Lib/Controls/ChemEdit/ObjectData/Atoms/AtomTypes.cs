namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The kinds of atom data.
	/// </summary>
	public enum AtomTypes
	{
		PSEAtom,
		NonPSEAtom,
		QueryAtom,
		/// <summary>
		/// AtomListData.AtomType always returns this member.
		/// </summary>
		AtomList,
		RGroup,
		LonePair,
		StarAtom
	}
}
