/*
 * Builds component sgroups on top of the bracketed sgroup builder: it accepts only the Component
 * type, and exposes the group cast to ComponentSGroup so the component number can be set.
 */
using System;
using bradeto.Lib.Classes.Chem.Data.SGroups;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
	public class ComponentSGroupBuilder : BracketedSGroupBuilder
	{
		public ComponentSGroupBuilder(SGroup.SGroupTypes type) : base(type)
		{
			// The base constructor has already run by the time another type is rejected here.
			if (type != bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes.Component)
				throw new ArgumentOutOfRangeException("type", type, "Only component type allowed by this builder");
		}

		public new ComponentSGroup SGroup { get { return (ComponentSGroup)base.SGroup; } }

		public void SetComponentNumber(int number)
		{
			SGroup.ComponentNumber = number;
		}
	}
}
