using System;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
	/// <summary>
	/// Builder for copolymer-sgroups 
	/// </summary>
	public class CopolymerSGroupBuilder : ConnectivityBracketedSGroupBuilder
	{
		/// <summary>
		/// common constructor
		/// </summary>
		public CopolymerSGroupBuilder(bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes type)
			:base(type)
		{
			// Only Copolymer is accepted. The base constructor has already run with the given type
			// before this check throws.
			if (type != bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes.Copolymer)
				throw new System.ArgumentOutOfRangeException(
					"type", type, "This sgroup type is not allowed by this builder");
		}

		/// <summary>
		/// SGroup
		/// </summary>
		public new bradeto.Lib.Classes.Chem.Data.SGroups.CopolymerSGroup SGroup
		{
			get
			{
				// A direct cast throws InvalidCastException if the base sgroup is not a
				// CopolymerSGroup. A null sgroup passes through as null.
				return (bradeto.Lib.Classes.Chem.Data.SGroups.CopolymerSGroup)base.SGroup;
			}
		}

		/// <summary>
		/// sets the sub-type of this sgroup
		/// </summary>
		public void SetCopolymerSubType(
			bradeto.Lib.Classes.Chem.Data.SGroups.CopolymerSGroup.CopolymerSubTypes subtype)
		{
			this.SGroup.CopolymerSubType = subtype;
		}
	}
}
