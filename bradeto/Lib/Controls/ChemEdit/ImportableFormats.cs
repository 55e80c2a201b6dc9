namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// The formats a sketch can be opened from.
	/// </summary>
	public enum ImportableFormats
	{
		MolFile,
		RxnFile,
		bradetoAccordXml,
		jalviMexSketch,
		/// <summary>
		/// None is 4 here but 10 in ExportableFormats, so a cast between the two enums does not map
		/// None.
		/// </summary>
		None
	}
}
