using System;
using System.Windows.Forms;

using bradeto.Lib.Classes.Math.Math2D;

using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Controls.ChemEdit.Configurations;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Texts;
using bradeto.Lib.Controls.ChemEdit.Shapes;


namespace bradeto.Lib.Controls.ChemEdit.Selections 
{
	/// <summary>
	/// Delegate handler to implement the SelectionChanged event
	/// </summary>
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
