using System;
using bradeto.Lib.Classes.Collections;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	/// <summary>
	/// S-group base class
	/// </summary>
	public abstract class SGroup : ICloneable
	{
		/// <summary>
		/// S-group types
		/// </summary>
		public enum SGroupTypes
		{
			/// <summary>Superatom</summary>
			Superatom,
			/// <summary>Multiple S-group</summary>
			Multiple,
			/// <summary>Single repetition unit</summary>
			SRU,
			/// <summary>Monomer</summary>
			Monomer,
			/// <summary>Mer</summary>
			Mer,
			/// <summary>Copolymer</summary>
			Copolymer,
			/// <summary>Crosslink</summary>
			Crosslink,
			/// <summary>Modification</summary>
			Modification,
			/// <summary>Graft S-group</summary>
			Graft,
			/// <summary>Component</summary>
			Component,
			/// <summary>Mixture</summary>
			Mixture,
			/// <summary>Formulation</summary>
			Formulation,
			/// <summary>Data S-Group</summary>
			Data,
			/// <summary>Any S-Group</summary>
			Any,
			/// <summary>Generic S-group</summary>
			Generic
		}
		/// <summary>
		/// Creates a new SGroup object
		/// </summary>
		protected SGroup()
		{
			// A new group is typed Generic with an empty atom list and no crossing bonds. ID and
			// parent index are -1, meaning not assigned.
			this.atoms = new IntCollection();
			// An external index of 0 means it is not printed.
			this.externalIndex = 0;
			this.id = -1;
			this.parentIndex = -1;
			this.sgroupType = SGroupTypes.Generic;
			this.xbonds = new IntCollection();
		}
		/// <summary>
		/// ID of the sgroup
		/// </summary>
		public int ID 
		{
			get {return this.id;}
		}
		/// <summary>
		/// S-group type
		/// </summary>
		public SGroupTypes SGroupType 
		{
			get {return this.sgroupType;}
		}
		/// <summary>
		/// External index ( must be >= -1), not printed if the value is 0
		/// </summary>
		public int ExternalIndex 
		{
			get {return this.externalIndex;}
		}
		/// <summary>
		/// Number of atoms of the S-group
		/// </summary>
		public int AtomCount
		{
			get {return this.atoms.Count;}
		}
		/// <summary>
		/// Get atom at the index
		/// </summary>
		/// <param name="index">Index where the atom resides in</param>
		/// <returns>The atom</returns>
		public int GetAtom(int index)
		{
			return this.atoms[index];
		}
		/// <summary>
		/// Does this S-group contain the atom with the specific atom ID?
		/// </summary>
		/// <param name="atomID">The atom ID to be tested</param>
		/// <returns>True if the atom is contained otherwise false</returns>
		public bool ContainsAtom(int atomID)
		{
			return this.atoms.Contains(atomID);
		}
		/// <summary>
		/// Number of crossing bonds of this S-group
		/// </summary>
		public int CrossingBondCount
		{
			get {return this.xbonds.Count;}
		}
		/// <summary>
		/// Get the crossing bond ID at the index
		/// </summary>
		/// <param name="index">Index where the crossing bond resides in</param>
		/// <returns>The crossing bond ID</returns>
		public int GetCrossingBond(int index)
		{
			return this.xbonds[index];
		}
		/// <summary>
		/// Does this S-group contain the bond with specific crossing bond ID
		/// </summary>
		/// <param name="bondID">Crossing bond ID to be tested</param>
		/// <returns>True if the ID is present otherwise false</returns>
		public bool ContainsCrossingBond(int bondID)
		{
			return this.xbonds.Contains(bondID);
		}
		/// <summary>
		/// S-group index of a parent S-group\n
		/// This member will be used for a S-group hierarchy
		/// </summary>
		public int ParentIndex 
		{
			get {return this.parentIndex;}
		}
		/// <summary>
		/// Clone for the SGroup object
		/// </summary>
		/// <returns>A clodned SGroup</returns>
		public virtual object Clone()
		{
			// Passing true lets Activator use a non-public parameterless constructor, such as the
			// protected one here. A subclass without any parameterless constructor makes Clone
			// throw MissingMethodException.
			SGroup sgroup = (SGroup) Activator.CreateInstance(this.GetType(), true);
			sgroup.atoms = (IntCollection) this.atoms.Clone();
			// These assignments overwrite whatever the constructor just set, including the Generic
			// type.
			sgroup.externalIndex = this.externalIndex;
			sgroup.id = this.id;
			sgroup.parentIndex = this.parentIndex;
			sgroup.sgroupType = this.sgroupType;
			sgroup.xbonds = (IntCollection) this.xbonds.Clone();
			return sgroup;
		}
		#region internal members
		internal int id;
		internal SGroupTypes sgroupType;
		internal int externalIndex;
		internal IntCollection atoms;
		internal IntCollection xbonds;
		internal int parentIndex;
		#endregion
		#region local members
		/// <summary>
		/// Maps the three-letter S-group type name, ignoring case, to a new group. Several names
		/// share one class: MON, MER, MIX, FOR and GEN give a BracketedSGroup, and CRO, MOD, GRA
		/// and ANY give a ConnectivityBracketedSGroup. Only sgroupType tells these apart, so it
		/// must be set after construction.
		/// </summary>
		internal static SGroup CreateSGroupFromName(string name)
		{
			// Stays null for any name not listed, so callers must check the result before using
			// it.
			SGroup sgroup = null;
			if (Strings.CompareNoCase(name, "SUP") == 0)
			{
				sgroup = new SuperatomSGroup();
				sgroup.sgroupType = SGroupTypes.Superatom;
			}
			else if (Strings.CompareNoCase(name, "MUL") == 0)
			{
				sgroup = new MultipleSGroup();
				sgroup.sgroupType = SGroupTypes.Multiple;
			}
			else if (Strings.CompareNoCase(name, "SRU") == 0)
			{
				sgroup = new SRUSGroup();
				sgroup.sgroupType = SGroupTypes.SRU;
			}
			else if (Strings.CompareNoCase(name, "MON") == 0)
			{
				sgroup = new BracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Monomer;
			}
			else if (Strings.CompareNoCase(name, "MER") == 0)
			{
				sgroup = new BracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Mer;
			}
			else if (Strings.CompareNoCase(name, "COP") == 0)
			{
				sgroup = new CopolymerSGroup();
				sgroup.sgroupType = SGroupTypes.Copolymer;
			}
			else if (Strings.CompareNoCase(name, "CRO") == 0)
			{
				sgroup = new ConnectivityBracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Crosslink;
			}
			else if (Strings.CompareNoCase(name, "MOD") == 0)
			{
				sgroup = new ConnectivityBracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Modification;
			}
			else if (Strings.CompareNoCase(name, "GRA") == 0)
			{
				sgroup = new ConnectivityBracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Graft;
			}
			else if (Strings.CompareNoCase(name, "COM") == 0)
			{
				sgroup = new ComponentSGroup();
				sgroup.sgroupType = SGroupTypes.Component;
			}
			else if (Strings.CompareNoCase(name, "MIX") == 0)
			{
				sgroup = new BracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Mixture;
			}
			else if (Strings.CompareNoCase(name, "FOR") == 0)
			{
				sgroup = new BracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Formulation;
			}
			else if (Strings.CompareNoCase(name, "DAT") == 0)
			{
				sgroup = new DataSGroup();
				sgroup.sgroupType = SGroupTypes.Data;
			}
			else if (Strings.CompareNoCase(name, "ANY") == 0)
			{
				sgroup = new ConnectivityBracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Any;
			}
			else if (Strings.CompareNoCase(name, "GEN") == 0)
			{
				// GEN sets Generic explicitly instead of relying on the base constructor's
				// default.
				sgroup = new BracketedSGroup();
				sgroup.sgroupType = SGroupTypes.Generic;
			}
			return sgroup;
		}
		#endregion
	}
}
