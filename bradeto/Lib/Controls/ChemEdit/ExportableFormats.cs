namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// The formats a sketch can be saved or exported to.
	/// </summary>
	public enum ExportableFormats
	{
		/// <summary>
		/// Members are numbered by position, MolFile 0 up to None 10. The first four have the same
		/// numbers as in ImportableFormats.
		/// </summary>
		MolFile,
		RxnFile,
		bradetoAccordXml,
		jalviMexSketch,
		WindowsMetafile,
		EnhancedMetafile,
		Bmp,
		Jpeg,
		Png,
		Gif,
		None
	}
}
