using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Controls.ChemEdit.Tools;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.ObjectData;

namespace bradeto.Lib.Controls.ChemEdit.Tools
{
    /// <summary>
    /// Interface that implements the Tools marking subtools of which this class
    /// is a member.
    /// </summary>
	internal interface IHighlightProvidingTool {	// implemented by Markers allowing a flexible implementation
		/// <summary>
		/// Two separate highlight slots, so a tool can mark a second object alongside the main one.
		/// </summary>
		AbstractObjectData Highlight { get; set; }
		AbstractObjectData Highlight2 { get; set; }
	}
}
