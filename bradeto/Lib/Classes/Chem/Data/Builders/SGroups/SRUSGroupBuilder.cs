using System;

using bradeto.Lib.Classes.Chem.Data.SGroups;
using SGroupTypes = bradeto.Lib.Classes.Chem.Data.SGroups.SGroup.SGroupTypes;

namespace bradeto.Lib.Classes.Chem.Data.Builders.SGroups
{
    /// <summary>
    /// Builds the groups that is represented by structures bracketed by parenthesis in the structure.
    /// </summary>
    public class SRUSGroupBuilder : ConnectivityBracketedSGroupBuilder
    {
        /// <summary>
        /// Passes the Bracketed and Connectivity checks first. Only SRU is accepted here.
        /// </summary>
        public SRUSGroupBuilder(SGroup.SGroupTypes type) : base(type)
        {
            if (type != SGroupTypes.SRU)
                throw new ArgumentOutOfRangeException("type", type, "This sgroup type is not allowed by this builder");
        }

        public new SRUSGroup SGroup
        {
            get
            {
                return (SRUSGroup)base.SGroup;
            }
        }

        /// <summary>
        /// Sets the label.
        /// </summary>
        /// <param name="label">The label.</param>
        public void SetSRULabel(string label)
        {
            // The label is assigned through the SRUSGroup property, so that setter's own rules
            // apply.
            SGroup.SRULabel = label;
        }
    }
}
