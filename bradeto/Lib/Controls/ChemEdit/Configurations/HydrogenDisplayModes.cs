namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// Which atoms show their implicit hydrogens.
	/// </summary>
	public enum HydrogenDisplayModes
	{
		/// <summary>
		/// The numbers follow declaration order from 0, so inserting a member shifts the later
		/// values.
		/// </summary>
		ShowNone,
		ShowHetero,
		ShowTerminal,
		ShowHeteroTerminal,
		ShowAll
	}
}
