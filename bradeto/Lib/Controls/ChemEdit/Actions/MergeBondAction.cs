/*
 * Merges two pairs of atoms around a bond as one undoable step, each pair naming an atom to keep
 * and one to remove. Do makes three passes over both pairs: fragment membership moves to the kept
 * atoms' fragments, bonds on the removed atoms are rewired to the kept atoms, and then the removed
 * atoms are deleted. Each sub-action's undo list is pushed onto one stack, which is flattened into
 * the result.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Summary description for MergeBondAction.
	/// </summary>
	internal class MergeBondAction : AbstractAction
	{
		private BondData _BondData;
		private AtomMergePair _Pair1;
		private AtomMergePair _Pair2;

		public MergeBondAction(Sketch target, BondData bondData, AtomMergePair pair1, AtomMergePair pair2) : base(target)
		{
			_BondData = bondData;
			_Pair1 = pair1;
			_Pair2 = pair2;
		}

		#region IAction members
		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = null;
			undoStack = new Stack<IEnumerable<IAction>>();

			PropagateFragment(undoStack, _Pair1);
			PropagateFragment(undoStack, _Pair2);

			ReconnectBonds(undoStack, _Pair1);
			ReconnectBonds(undoStack, _Pair2);

			DeleteAtom(undoStack, _Pair1.RemoveAtom);
			DeleteAtom(undoStack, _Pair2.RemoveAtom);

			return FlatUndoStack(undoStack);
		}
		#endregion

		private void ReconnectBonds(Stack<IEnumerable<IAction>> UndoStack, AtomMergePair MergePair)
		{
			if(null == UndoStack || null == MergePair)
				return;

			for(int i=0; i<MergePair.RemoveAtom.ConnectedBondCount; ++i)
			{
				BondData bondData = MergePair.RemoveAtom.GetConnectedBond(i);
				// The bond given to the constructor is not rewired.
				if(bondData == _BondData)
					continue;

				IAction action;

				// The kept atom takes the removed atom's place at the same end, so the bond's
				// direction is preserved.
				if(bondData.FirstAtom == MergePair.RemoveAtom)
					action = new ReconnectBondAction(Target, bondData, MergePair.KeepAtom, bondData.SecondAtom);
				else
					action = new ReconnectBondAction(Target, bondData, bondData.FirstAtom, MergePair.KeepAtom);

				UndoStack.Push(action.Do());
			}
		}

		private void DeleteAtom(Stack<IEnumerable<IAction>> UndoStack, AbstractAtomBaseData DeleteAtom)
		{
			if(null == UndoStack || null == DeleteAtom)
				return;

			IAction action;
			action = new DeleteAtomDataAction(Target, DeleteAtom);
			UndoStack.Push(action.Do());
		}

		private void PropagateFragment(Stack<IEnumerable<IAction>> UndoStack, AtomMergePair MergePair)
		{
			if(null == UndoStack || null == MergePair)
				return;

			IAction action;
			// RemoveAtom must belong to a fragment, since that fragment's atom list is read
			// directly.
			foreach(AbstractAtomBaseData aab in MergePair.RemoveAtom.Fragment.FragmentAtoms)
			{
				if(aab == MergePair.RemoveAtom)
					continue;

				action = new AlterAtomFragmentAction(Target, aab, MergePair.KeepAtom.Fragment);
				UndoStack.Push(action.Do());
			}
			// The removed atom itself is left without a fragment rather than joining the kept one.
			action = new AlterAtomFragmentAction(Target, MergePair.RemoveAtom, null);
			UndoStack.Push(action.Do());
		}
	}
}
