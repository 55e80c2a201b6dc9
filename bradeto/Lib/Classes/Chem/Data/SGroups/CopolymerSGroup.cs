/*
 * SGroup variant that adds a copolymer subtype, None by default, to the connectivity-bracketed
 * base; Clone takes the base copy and then sets the subtype.
 */
using System;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
	public class CopolymerSGroup : ConnectivityBracketedSGroup, ICloneable
	{
		public enum CopolymerSubTypes
		{
			None,
			Alternate,
			Random,
			Block
		}

		internal CopolymerSubTypes copolymerSubType;

		internal CopolymerSGroup()
		{
			copolymerSubType = CopolymerSubTypes.None;
		}

		public CopolymerSubTypes CopolymerSubType
		{
			get {return copolymerSubType;}
			set {copolymerSubType = value;}
		}

		public override object Clone()
		{
			CopolymerSGroup ret;
			ret = (CopolymerSGroup) base.Clone();
			ret.copolymerSubType = copolymerSubType;
			return ret;
		}
	}
}
