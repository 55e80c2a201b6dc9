/*
 * Decides whether a bond must change because of its fragment, and makes that change. The test
 * holds only for a Double bond in a fragment classified GeoUnk. The change runs an
 * AlterBondDataAction that replaces the bond's data with a copy typed DoublePureUnknown.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal static class BondActionHelper
    {
        #region Methods

        /// <summary>
        /// Returns false for a null bond or fragment, and for any fragment not classified GeoUnk.
        /// Otherwise only the bond type decides, so a bond already typed DoublePureUnknown gives
        /// false.
        /// </summary>
        public static bool BondMustBeChangedDueToFragmentProperties(BondData Bond, FragmentData Fragment)
        {
            if (Bond == null || Fragment == null)
            {
                return false;
            }
            if (Fragment.GeometricClassification != bradeto.Lib.Controls.ChemEdit.ObjectData.Containers.Properties.GeometricClassifications.GeoUnk)
            {
                return false;
            }
            return Bond.BondType == bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondTypes.Double;
        }

        /// <summary>
        /// Returns null, with no action run, for null input or a bond already typed
        /// DoublePureUnknown; the fragment classification is not checked again here. Otherwise it
        /// passes the original and an altered clone to the action and returns whatever Do yields.
        /// </summary>
        public static IEnumerable<IAction> ApplyFragmentPropertiesToBond(BondData Bond, FragmentData Fragment, Sketch Target)
        {
            if (Bond == null || Fragment == null || Target == null)
            {
                return null;
            }
            if (Bond.BondType == bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondTypes.DoublePureUnknown)
            {
                return null;
            }
            BondData newBond = (BondData)Bond.Clone();
            newBond.BondType = bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds.BondTypes.DoublePureUnknown;
            AlterBondDataAction action = new AlterBondDataAction(Target, Bond, newBond);
            return action.Do();
        }

        #endregion // Methods
    }
}
