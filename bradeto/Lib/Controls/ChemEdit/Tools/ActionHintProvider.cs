using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    /// <summary>
    /// This Tools interface marks subtools that provide hints for successful actions.
    /// </summary>
	internal interface IActionHintProvidingTool {event ToolActionHintEventHandler OnActionHint;} 
}
