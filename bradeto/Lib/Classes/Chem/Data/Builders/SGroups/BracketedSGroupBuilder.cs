/*
 * Builds bracketed S-groups. The constructor accepts only a fixed list of group types and throws
 * for any other. The SGroup property returns the base builder's group typed as a BracketedSGroup.
 * AddBracket adds bracket positions to that group.
 */
using System;

using bradeto.Lib.Classes.Chem.Data.SGroups;
using SGroupTypes = bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
    /// <summary>
    /// Builds the groups that is represented by structures bracketed by parenthesis in the structure.
    /// </summary>
    public class BracketedSGroupBuilder : SGroupBuilder
    {
        public BracketedSGroupBuilder(SGroup.SGroupTypes type) : base(type)
        {
            // The base constructor has already created the group when this check runs. For a type
            // outside the list, such as Data or Superatom, the exception still stops the builder
            // from being returned.
            bool accept =
                type == SGroupTypes.Formulation ||
                type == SGroupTypes.Generic ||

                type == SGroupTypes.Mer ||
                type == SGroupTypes.Mixture ||

                type == SGroupTypes.Monomer ||
                type == SGroupTypes.Component ||
                type == SGroupTypes.Any ||

                type == SGroupTypes.Crosslink ||
                type == SGroupTypes.Graft ||

                type == SGroupTypes.Modification ||
                type == SGroupTypes.Copolymer ||
                type == SGroupTypes.SRU ||

                type == SGroupTypes.Multiple;

            if (!accept)
                throw new ArgumentOutOfRangeException("type", type, "This sgroup type is not allowed by this builder");
        }

        /// <summary>
        /// Hides the base property so callers get the typed group. The cast works only if the group
        /// created for the type is a BracketedSGroup or derives from it; otherwise it throws
        /// InvalidCastException.
        /// </summary>
        public new BracketedSGroup SGroup
        {
            get
            {
                return (BracketedSGroup)base.SGroup;
            }
        }

        /// <summary>
        /// Adds a bracket.
        /// </summary>
        /// <param name="position">A bracket.</param>
        public void AddBracket(BracketedSGroup.BracketPosition position)
        {
            // Each call adds one position to the group's bracketPositions collection; this method
            // does no checks of its own.
            SGroup.bracketPositions.Add(position);
        }
    }
}
