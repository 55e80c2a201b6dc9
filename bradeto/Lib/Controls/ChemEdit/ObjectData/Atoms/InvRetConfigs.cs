namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The inversion or retention of an atom's configuration in a reaction.
	/// </summary>
	public enum InvRetConfigs
	{
		/// <summary>
		/// IsHetero treats anything other than None as a marked atom.
		/// </summary>
		None,
		Inverted,
		Retained
	}
}
