/// Class MultipleSGroup

using bradeto.Lib.Classes.Collections;
using System;

namespace bradeto.Lib.Classes.Chem.Data.SGroups
{
    /// <summary>
    /// Implements a Multiple Group SGroup as described in chapter 2.6
    /// </summary>
    public class MultipleSGroup : BracketedSGroup, ICloneable
    {
        /// <summary>
        /// Atom ids of the parent atoms.
        /// </summary>
        internal IntCollection patoms;
        internal int repeatCount;
        internal bool expanded;

        internal MultipleSGroup()
        {
            expanded = false;
            patoms = new IntCollection();
            // A new group starts unexpanded with one repeat and no parent atoms.
            repeatCount = 1;
        }

        /// <summary>
        /// Gets the number of parent atoms in the multiple group.
        /// </summary>
        public int ParentAtomCount
        {
            get
            {
                return patoms.Count;
            }
        }

        /// <summary>
        /// Gets the atom id of a given parent atom.
        /// </summary>
        /// <param name="index">Index of the requested parent atom. Has to be greater then 0 and lower then ParentAtomCount.</param>
        /// <returns>Returns the atom id of the given parent atom.</returns>
        public int GetParentAtom(int index)
        {
            // Indexes patoms directly, so valid indices run from 0 to ParentAtomCount - 1.
            return (int) patoms[index];
        }

        /// <summary>
        /// Gets the number of repeats.
        /// </summary>
        public int RepeatCount
        {
            get
            {
                return repeatCount;
            }
        }

        /// <summary>
        /// Gets value whether this multiple group has been expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
        }

        public override object Clone()
        {
            MultipleSGroup clone = (MultipleSGroup) base.Clone();
            // These fields are set explicitly after base.Clone, so the copy does not depend on
            // what base.Clone carries over for them. patoms takes the result of its own Clone
            // rather than the original reference.
            clone.expanded = expanded;
            clone.patoms = (IntCollection) patoms.Clone();
            clone.repeatCount = repeatCount;
            return clone;
        }
    }
}
