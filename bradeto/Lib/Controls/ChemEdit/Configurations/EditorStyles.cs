namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	/// <summary>
	/// The styles the editor can behave in.
	/// </summary>
	public enum EditorStyles
	{
		Default,
		/// <summary>
		/// ChemDraw shares value 0 with Default, so ToString and parsing cannot tell the two apart.
		/// </summary>
		ChemDraw = Default,
		AccordDraw,
		ISIS,
		Alamut
	}
}
