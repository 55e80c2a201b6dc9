using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Moves an existing bond onto two new atoms. The undo is another ReconnectBondAction back to
	/// the old pair.
	/// </summary>
	internal class ReconnectBondAction:AbstractAction
	{
		/// The bond to be reconnected.
		BondData bondData;
		
		/// Creates a new action instance.
		/// <param name="target"><see cref="Sketch"/> instance in which the action is performed.</param>
		/// <param name="bondData">The bond to be reconnected.</param>
		/// <param name="newFirstAtom">The new first atom.</param>
		/// <param name="newSecondAtom">The new second atom.</param>
		public ReconnectBondAction(Sketch target, BondData bondData, AbstractAtomBaseData newFirstAtom, AbstractAtomBaseData newSecondAtom)
			:base(target)
		{
			this.bondData = bondData;
			this.newFirstAtom = newFirstAtom;
			this.newSecondAtom = newSecondAtom;
		}

		/// The new first atom.
		AbstractAtomBaseData newFirstAtom;
		/// The new second atom.
		AbstractAtomBaseData newSecondAtom;
		
		/// Executes the reconnect.
		public override IEnumerable<IAction> Do()
		{
			// Create comand to revert the reconnection.
			IAction[] ret = new IAction[]{new ReconnectBondAction(this.Target, this.bondData, this.bondData.FirstAtom, this.bondData.SecondAtom)};
			// This has to stay after the undo action is built, because that action reads FirstAtom
			// and SecondAtom. Built afterwards, it would record the new atoms and undo nothing.
			this.bondData.SetAtoms(newFirstAtom, newSecondAtom);
			return ret;
		}
	}
}
