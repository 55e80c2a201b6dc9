namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds
{
	/// <summary>
	/// The query topology of a bond: ring, chain or either.
	/// </summary>
	public enum BondTopologies
	{
		/// <summary>
		/// Either is the first member and so the zero value of the enum.
		/// </summary>
		Either,
		Ring,
		Chain,
		Any
	}
}
