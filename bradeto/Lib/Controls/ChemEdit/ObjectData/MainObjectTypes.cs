namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	/// <summary>
	/// The main kinds of object data a sketch holds.
	/// </summary>
	public enum MainObjectTypes
	{
		Atom,
		Bond,
		Bracket,
		Arrow,
		Plus,
		Text,
		ChiralFlag,
		Fragment,
		/// <summary>
		/// MetalBondData reports this value as its MainObjectType.
		/// </summary>
		MetalBond
	}
}
