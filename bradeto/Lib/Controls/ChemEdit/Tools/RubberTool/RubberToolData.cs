/*
 * Tool data for the rubber tool that adds nothing to ToolData.
 */
namespace bradeto.Lib.Controls.ChemEdit.Tools.RubberTool
{
	public class RubberToolData: ToolData
	{
		public RubberToolData()
		{
		}
	}
}
