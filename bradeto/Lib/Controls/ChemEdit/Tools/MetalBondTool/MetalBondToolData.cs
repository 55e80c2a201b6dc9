/*
 * Holds one default metal bond data object for the metal bond tool, created along with the tool
 * data and hidden from property grids by Browsable(false).
 */
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Classes.Chem;

namespace bradeto.Lib.Controls.ChemEdit.Tools.MetalBondTool
{
	internal class MetalBondToolData : ToolData
	{
		#region Properties

		[Browsable (false)]
		public bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds.MetalBondData StandardMetalBondData {
			get {return _StandardMetalBondData;}
			// Replaces the default outright, with no null check or change event; until set, the
			// backing field below holds a fresh MetalBondData.
			set {_StandardMetalBondData = value;}
		} private bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds.MetalBondData _StandardMetalBondData 
			= new bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds.MetalBondData();


		#endregion

	}
}
