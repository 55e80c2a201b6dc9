using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Tools.HotSpotTool
{
	/// <summary>
	/// Data for tools of type HotSpotTool
	/// </summary>
	public class HotSpotToolData : ToolData
	{
		/// <summary>
		/// Adds no settings of its own; everything comes from ToolData.
		/// </summary>
		public HotSpotToolData ()
		{
		}
	}
}
