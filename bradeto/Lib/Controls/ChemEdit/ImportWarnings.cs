namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// The warnings an import may give.
	/// </summary>
	public enum ImportWarnings
	{
		LegacyFileImport
	}
}
