/*
 * Flipping a bond swaps its first and second atoms, and the undo action returned by Do is another
 * flip of the same bond, because swapping twice restores the original order.
 */
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using System.Collections.Generic;

namespace bradeto.Lib.Controls.ChemEdit.Actions {
	class FlipBondAction : AbstractAction {
		BondData bondData;
		public FlipBondAction(Sketch target, BondData bondData) : base(target) {
			this.bondData = bondData;
		}
		public override IEnumerable<IAction> Do() {
			bondData.SetAtoms(bondData.SecondAtom, bondData.FirstAtom);
			return new IAction[1] {
				new FlipBondAction(Target, bondData)
			};
		}
	}
}
