namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// Whether an atom list stands for one of its members or for none of them.
	/// </summary>
	public enum AtomListTypes
	{
		NormalList,
		/// <summary>
		/// Written to files as its int, so keep this order.
		/// </summary>
		NotList
	}
}
