namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms
{
	/// <summary>
	/// The element classes a query atom stands for (A, Q, X, M).
	/// </summary>
	public enum QueryAtomTypes
	{
		/// <summary>
		/// AnyButH excludes hydrogen; AnyButHC excludes both hydrogen and carbon.
		/// </summary>
		AnyButH,
		AnyButHC,
		Halogens,
		Metals
	}
}
