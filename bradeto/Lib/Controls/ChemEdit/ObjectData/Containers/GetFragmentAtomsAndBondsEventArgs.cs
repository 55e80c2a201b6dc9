/*
 * Carries a handler's reply to the GetFragmentAtomsAndBonds request. The handler fills the
 * ready-made AtomsAndBonds list in place and sets Handled, and FragmentData uses the list only
 * when Handled is true and the list is non-empty.
 */
using System;
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
    /// <summary>
    /// Passed with the GetFragmentAtomsAndBonds event.
    /// </summary>
    [Serializable()]
    internal class GetFragmentAtomsAndBondsEventArgs : EventArgs
    {
        private bool handled = false;
        private List<AbstractObjectData> atomsAndBonds = new List<AbstractObjectData>();

        #region Properties

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        public List<AbstractObjectData> AtomsAndBonds
        {
            get { return atomsAndBonds; }
        }

        #endregion
    }
}
