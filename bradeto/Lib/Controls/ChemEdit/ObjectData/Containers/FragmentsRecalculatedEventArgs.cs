/*
 * Event data carrying the fragment lists from before and after a fragment recalculation. Both
 * lists are required and are held by reference, so handlers see the very lists passed in.
 */
using System;
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
    class FragmentsRecalculatedEventArgs : EventArgs
    {
        private List<FragmentData> _NewFragmentList;
        private List<FragmentData> _OldFragmentList;

        public FragmentsRecalculatedEventArgs(List<FragmentData> NewFragmentList, List<FragmentData> OldFragmentList)
        {
            // Null for either list throws, so handlers can read both properties without null
            // checks.
            if (NewFragmentList == null) throw new ArgumentNullException("NewFragmentList may not be null");
            if (OldFragmentList == null) throw new ArgumentNullException("OldFragmentList may not be null");

            this._NewFragmentList = NewFragmentList;
            this._OldFragmentList = OldFragmentList;
        }

        public List<FragmentData> NewFragmentList
        {
            get
            {
                return this._NewFragmentList;
            }
        }
        public List<FragmentData> OldFragmentList
        {
            get
            {
                return this._OldFragmentList;
            }
        }
    }
}
