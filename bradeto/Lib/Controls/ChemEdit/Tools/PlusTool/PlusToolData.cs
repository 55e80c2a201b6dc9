namespace bradeto.Lib.Controls.ChemEdit.Tools.PlusTool
{
	/// <summary>
	/// Represents PlusTool data.
	/// </summary>
	public class PlusToolData : ToolData
	{
		/// <summary>
		/// Constructs an instance of the <b>PlusToolData</b>.
		/// </summary>
		public PlusToolData()
		{
		}
	}
}
