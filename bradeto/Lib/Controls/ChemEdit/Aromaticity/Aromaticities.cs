namespace bradeto.Lib.Controls.ChemEdit.Aromaticity
{
	/// <summary>
	/// The aromaticity found for a bond.
	/// </summary>
	public enum Aromaticities
	{
		/// <summary>
		/// Start value of every Bond, meaning nothing determined yet, unlike NoAromatic.
		/// </summary>
		Nothing,
		NoAromatic,
		SixAromatic,
		FiveAromatic
	}
}
