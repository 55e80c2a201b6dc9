/*
 * Carries the Selection affected by a selection change to event handlers; only this assembly can
 * create one.
 */
using System;

namespace bradeto.Lib.Controls.ChemEdit.Selections
{
    public class SelectionChangedEventArgs : EventArgs
    {
        private Selection selection;


        internal SelectionChangedEventArgs(Selection selection)
        {
            this.selection = selection;
        }


        public Selection Selection
            => selection;
    }
}
