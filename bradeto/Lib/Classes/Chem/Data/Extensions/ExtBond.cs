/*
 * Describes an extra bond in one of two ways: by the id of an existing bond, or by the ids of two
 * atoms. Each bond also carries one of three types. The constructor used sets virtualBonding and
 * fills only its own ids, so the ids it skips stay at -1. Clone rebuilds the bond through the same
 * constructor. The two static methods convert between types and names.
 */
using System;

namespace bradeto.Lib.Classes.Chem.Data.Extensions
{
	public class ExtBond : ICloneable
	{
		public enum ExtBondTypes {Standard, Quadruple, Dative};

		internal ExtBondTypes extbondType;
		internal bool virtualBonding=true;
		internal int bondId=-1;
		internal int atomFirstId=-1;
		internal int atomSecondId=-1;

		public ExtBond(int id, ExtBondTypes ebt)
		{
			// Refers to a bond by id, so atomFirstId and atomSecondId remain -1.
			virtualBonding=false;
			bondId=id;
			extbondType=ebt;
		}

		public ExtBond(int firstId, int secondId, ExtBondTypes ebt)
		{
			// Refers to a bond by its two atom ids, so bondId remains -1.
			virtualBonding=true;
			atomFirstId=firstId;
			atomSecondId=secondId;
			extbondType=ebt;
		}
		
		public bool VirtualBonding
		{
			get
			{
				return virtualBonding;
			}
		}
		
		public int BondId
		{
			get
			{
				return bondId;
			}
		}
		
		public int AtomFirstId
		{
			get
			{
				return atomFirstId;
			}
		}
		
		public int AtomSecondId
		{
			get
			{
				return atomSecondId;
			}
		}
		
		public ExtBondTypes ExtbondType
		{
			get
			{
				return extbondType;
			}
		}

		///<summary>
		///Provides a deep copy of this <code>ExtBond</code> object.
		///</summary>
		public virtual object Clone()
		{
			ExtBond eb;
			// Uses the constructor that matches how this bond was made, so the copy keeps the same
			// unused -1 ids.
			if(virtualBonding)
				eb=new ExtBond(atomFirstId, atomSecondId, extbondType);
			else
				eb=new ExtBond(bondId, extbondType);
			return eb;
		}

		public static string CreateNameForExtBondType(ExtBondTypes bondType)
		{
			// Standard has no case of its own and returns the initial empty string.
			string erg="";
			switch (bondType)
			{
				case ExtBondTypes.Quadruple:
					erg="quadruple";
					break;
				case ExtBondTypes.Dative:
					erg="dative";
					break;
			}
			return erg;
		}

		public static ExtBondTypes CreateExtBondTypeFromName(string name)
		{
			// A name that matches neither entry falls back to Standard.
			ExtBondTypes erg=ExtBondTypes.Standard;
			if (Strings.CompareNoCase(name, "quadruple") == 0)
			{
				erg=ExtBondTypes.Quadruple;
			}
			else if (Strings.CompareNoCase(name, "dative") == 0)
			{
				erg=ExtBondTypes.Dative;
			}
			return erg;
		}
	}
}
