using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Classes.Chem;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Classes.Chem.Data;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
    // This enumeration describes the repeat connectivity data object of a bracket.
    /// <summary>
    /// The connectivity can be
    /// 	
    ///	HH	polymerizations with head-to-head connectivity 
    ///	HT	polymerizations with head-to-tail connectivity
    ///	EU	all others
    /// </summary>
    public enum BracketConnectivities {EU, HH, HT} //not undoable, not clonable
}
