/*
 * Subclass of ToolData that declares no members of its own beyond an empty public parameterless
 * constructor.
 */
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Visualization;
using bradeto.Lib.Controls.ChemEdit.Visualization.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Tools.HotSpotChangeTool
{
    public class HotSpotChangeToolData : ToolData
    {
        public HotSpotChangeToolData()
        {
        }
    }
}
