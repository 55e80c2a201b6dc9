/*
 * Deletes a bond from the sketch, and with it any end atom that has no other bond. Each step's
 * action runs at once, and their results are collected into one return value.
 */
using System.Collections;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Actions {
	internal class DeleteBondDataAction : AbstractAction {
		private BondData bondData;

		public DeleteBondDataAction(Sketch target, BondData bondData): base(target) {
			this.bondData = bondData;
		}

		public override IEnumerable<IAction> Do() {
			IAction action;
			Stack<IEnumerable<IAction>> resultStack = new Stack<IEnumerable<IAction>>();

			AbstractAtomBaseData firstAtom = bondData.FirstAtom;
			AbstractAtomBaseData secondAtom = bondData.SecondAtom;
			// The counts are read before the bond is removed. An atom qualifies only if this bond
			// is its sole bond; an atom with two bonds stays.
			bool deleteFirstAtomToo = (firstAtom.ConnectedBondCount == 1);
			bool deleteSecondAtomToo = (secondAtom.ConnectedBondCount == 1);

			action = new RemoveBondDataAction(Target, bondData);
			resultStack.Push(action.Do());

			if (deleteFirstAtomToo) {
				action = new DeleteAtomDataAction(Target, firstAtom);
				resultStack.Push(action.Do());
			}

			if (deleteSecondAtomToo) {
				action = new DeleteAtomDataAction(Target, secondAtom);
				resultStack.Push(action.Do());
			}

			return FlatUndoStack(resultStack);
		}
	}
}
