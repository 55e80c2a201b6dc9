/*
 * Swaps one bond object for another between the same two atoms as an undoable step. Do moves the
 * atoms from the old bond to the new one, may force the new bond to DoublePureUnknown based on the
 * first atom's fragment, and replaces the old bond in the main container.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;
using bradeto.Lib.Controls.ChemEdit.Utils;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Summary description for AlterBondDataAction.
	/// </summary>
	internal class AlterBondDataAction : AbstractAction
	{
		private BondData bondData;
		private BondData newBondData;

		public AlterBondDataAction(Sketch target, BondData bondData, BondData newBondData) : base(target)
		{
			this.bondData = bondData;
			this.newBondData = newBondData;
		}

		#region IAction members
		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = null;
			undoStack = new Stack<IEnumerable<IAction>>();

			AbstractAtomBaseData firstAtom = bondData.FirstAtom;
			AbstractAtomBaseData secondAtom = bondData.SecondAtom;
			bondData.SetAtoms(null, null, false);
			newBondData.SetAtoms(firstAtom, secondAtom, false);

			CheckBondType();

			Target.MainDataObjectContainer.Replace(bondData, newBondData);

			// The undo is the same action with the bonds swapped, so undoing reattaches the atoms
			// to the old bond and also reruns CheckBondType on it.
			undoStack.Push(new IAction[]{new AlterBondDataAction(Target, newBondData, bondData)});

			return FlatUndoStack(undoStack);
		}
		#endregion
		private void CheckBondType()
		{
			FragmentData fragmentData = newBondData.FirstAtom.Fragment;
			if(BondActionHelper.BondMustBeChangedDueToFragmentProperties(newBondData, fragmentData))
				newBondData.BondType = ObjectData.Bonds.BondTypes.DoublePureUnknown;
		}
	}
}
