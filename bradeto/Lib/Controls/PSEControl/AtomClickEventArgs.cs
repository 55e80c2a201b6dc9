/*
 * Event data pairing a clicked atom's string with the current selection list; the atom is fixed at
 * construction, while the selection can later be swapped through its setter.
 */
using System;
using System.Collections;

namespace bradeto.Lib.Controls.PSEControl {
    public class AtomClickEventArgs : EventArgs {
        private string atom;
        private ArrayList currentSelection;

        public ArrayList CurrentSelection {
            get { return currentSelection; }
            set { currentSelection = value; }
        }

        public string Atom {
            get { return atom; }
        }

        /// <summary>
        /// Stores the list reference itself, not a copy.
        /// </summary>
        public AtomClickEventArgs(string atom, ArrayList currentSelection) {
            this.atom = atom;
            this.currentSelection = currentSelection;
        }
    }

    

}
