/*
 * Orders fragments by top-left X, then by top-left Y, then by atom count, and a null sorts before
 * any fragment. Example: fragments at (1,5) and (1,2) tie on X, so the second comes first. Empty
 * fragments report float.MaxValue corners and so sort after the others.
 */
using System;
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
    internal class FragmentDataComparer : IComparer<FragmentData>
    {
        #region IComparer<FragmentData> Members

        public int Compare(FragmentData FragmentA, FragmentData FragmentB)
        {
            if (FragmentA == null)
                if (FragmentB == null)
                    return 0;
                else
                    return -1;

            if (FragmentB == null)
                return 1;

            int result;

            result = FragmentA.TopLeftPosition.X.CompareTo(FragmentB.TopLeftPosition.X);
            if (result == 0)
            result = FragmentA.TopLeftPosition.Y.CompareTo(FragmentB.TopLeftPosition.Y);
            if (result == 0)
                result = FragmentA.FragmentAtoms.Count.CompareTo(FragmentB.FragmentAtoms.Count);

            return result;
        } 

        #endregion
    }
}
