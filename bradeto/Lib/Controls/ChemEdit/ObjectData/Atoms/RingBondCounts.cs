namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The query ring bond count of an atom; the values are those of the MDL molfile.
	/// </summary>
	public enum RingBondCounts
	{
		AsDrawn = -2,
		None = -1,
		/// <summary>
		/// Default (0) is the value IsHetero treats as unset.
		/// </summary>
		Default = 0,
		One = 1,
		Two = 2,
		Three = 3,
		FourOrMore = 4,
		FiveOrMore = 5
	}
}
