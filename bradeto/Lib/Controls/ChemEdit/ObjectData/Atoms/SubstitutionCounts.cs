namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The query substitution count of an atom; the values are those of the MDL molfile.
	/// </summary>
	public enum SubstitutionCounts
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
		Four = 4,
		Five = 5,
		SixOrMore = 6,
		SevenOrMore = 7
	}
}
