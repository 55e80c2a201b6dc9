using System.Drawing.Text;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Shapes;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Texts
{
    // This enumeration contains the vertical alignment statuses for text control.
	/// <summary>Defines enumeration of vertical text allignment objects.</summary>
	public enum YAlignments : int {Top=0, Center = 1, Bottom=2, Base=3}   // not undoable!
	
	// This enumeration contains the horizontal alignment statuses for text control.
	/// <summary>Defines enumeration of horizontal text allignment objects.</summary>
	public enum XAlignments : int {Left=0, Center=1, Right=2}     // undoable!
}
