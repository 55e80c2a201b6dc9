/*
 * Builds multiple sgroups on top of the bracketed sgroup builder: it accepts only the Multiple
 * type, records every added atom in patoms as well, and sets the repeat count.
 */
using System;
using bradeto.Lib.Classes.Chem.Data.SGroups;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
	public class MultipleSGroupBuilder : BracketedSGroupBuilder
	{
		public MultipleSGroupBuilder(SGroup.SGroupTypes type) : base(type)
		{
			if (type != bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes.Multiple)
				throw new ArgumentOutOfRangeException("type", type, "Only multiple type allowed by this builder");
		}

		public new MultipleSGroup SGroup { get { return (MultipleSGroup)base.SGroup; } }

		public override void AddAtom(int atomID)
		{
			base.AddAtom(atomID);
			// The atom ID goes through the base handling first and is then also added to this
			// group's patoms.
			SGroup.patoms.Add(atomID);
		}

		public void SetRepeatCount(int count)
		{
			SGroup.repeatCount = count;
		}
	}
}
