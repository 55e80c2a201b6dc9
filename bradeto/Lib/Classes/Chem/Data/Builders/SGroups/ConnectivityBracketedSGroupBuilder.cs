/*
 * Narrows the bracketed builder to group types that carry a connectivity setting, and lets the
 * caller set that connectivity on the group.
 */
using System;

using bradeto.Lib.Classes.Chem.Data.SGroups;
using SGroupTypes = bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
    /// <summary>
    /// Builds the groups that is represented by structures bracketed by parenthesis in the structure.
    /// </summary>
    public class ConnectivityBracketedSGroupBuilder : BracketedSGroupBuilder
    {
        public ConnectivityBracketedSGroupBuilder(SGroup.SGroupTypes type) : base(type)
        {
            // This runs after the base constructor's check, so a type must pass both lists. For
            // example, Mer passes the base list but fails here.
            bool accept =
                type == SGroupTypes.Any ||

                type == SGroupTypes.Crosslink ||
                type == SGroupTypes.Graft ||

                type == SGroupTypes.Modification ||
                type == SGroupTypes.Copolymer ||
                type == SGroupTypes.SRU;

            if (!accept)
                throw new ArgumentOutOfRangeException("type", type, "This sgroup type is not allowed by this builder");
        }

        /// <summary>
        /// The cast needs the created group to be a ConnectivityBracketedSGroup or to derive from
        /// it.
        /// </summary>
        public new ConnectivityBracketedSGroup SGroup
        {
            get
            {
                return (ConnectivityBracketedSGroup)base.SGroup;
            }
        }

        /// <summary>
        /// Sets the connectivity.
        /// </summary>
        /// <param name="connectivity"></param>
        public void SetConnectivity(ConnectivityBracketedSGroup.Connectivities connectivity)
        {
            // Writes through the group's public Connectivity property, so any checks in that
            // setter apply here too.
            SGroup.Connectivity = connectivity;
        }
    }
}
