using System;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Classes.Properties;
using bradeto.Lib.Controls.ChemEdit.Actions;
using bradeto.Lib.Classes.Collections;
using bradeto.Lib.Classes.Chem.Data;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Brackets
{
    /// <summary>
    /// This enumeration lists the brackets supported by the editor and by chemical
    /// file formats.
    /// </summary>
    [EnumFilterCondition( "AccordDraw", "Multiple, SRU, Monomer, Mer, Copolymer, Component, Mixture, Generic" )]
    [EnumFilterCondition( "!AccordDraw", "Multiple, SRU, Monomer, Mer, Copolymer, Crosslink, Modification, Graft, Component, Mixture, Formulation, Anypolymer, Generic")] 
	public enum BracketTypes				// not undoable, not clonable
	{
		/// <summary>
		/// NumberOfBrackets must stay the last member, so that its value (13) equals the number of
		/// real bracket types before it.
		/// </summary>
		Multiple, 
		SRU, 
		Monomer, 
		Mer, 
		Copolymer, 
		Crosslink, 
		Modification, 
		Graft, 
		Component, 
		Mixture, 
		Formulation, 
		Anypolymer, 
		Generic,
		NumberOfBrackets // the count of bracket types; stands for none
	}

    /// <summary>This enumeration duplicates some BracketTypes members describing some
    /// standard bracket types derived from ChemBracketBaseType. </summary>
    public enum StandardBracketTypes // not undoable, not clonable
	{
		/// <summary>
		/// StandardBracketData stores this enum as its integer value, so reordering or inserting
		/// members changes how stored brackets read back. The values differ from BracketTypes:
		/// Monomer is 0 here and 2 there.
		/// </summary>
		Monomer,
		Mer,
		Mixture,
		Formulation,
		Generic
	}
	
	/// <summary>
	/// This enumeration duplicates some BracketTypes members describing some
	/// standard connectable bracket types derived from ChemBracketConnectableType. 
	/// </summary>
	public enum StandardConnectableBracketTypes // not undoable, not clonable!
	{
		Anypolymer,
		Crosslink,
		Graft,
		Modification
	}
    
    /// <summary>This enumeration lists the subtypes of the bracket of the Copolymer type and is not
    /// applicable to a bracket of any other type.</summary>
    public enum CopolymerSubtypes // not undoable, not clonable
	{
		/// <summary>
		/// None is 0, which is the value of a field that has not been set.
		/// </summary>
		None,  
		Alternate,
		Random,
		Block
	}
}
