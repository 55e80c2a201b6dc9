/*
 * Declares the charge tool's data as a ToolData subclass that adds nothing and only calls the base
 * constructor.
 */
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Drawing.TextHelpers;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Utils;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms.Decorators;

namespace bradeto.Lib.Controls.ChemEdit.Tools.ChargeTool
{
	public class ChargeToolData : ToolData
	{
		public ChargeToolData() 
			: base()
		{	
		}
	}
}
