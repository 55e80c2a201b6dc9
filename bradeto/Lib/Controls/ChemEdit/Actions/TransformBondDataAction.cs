/*
 * Applies a 2D transformation to both atoms of a bond as an undoable editor action. Do builds its
 * undo, a new action carrying T.Inverse, before it moves the two atoms, and returns that action
 * for the caller to run later.
 */
using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Classes.Math.Math2D;

namespace bradeto.Lib.Controls.ChemEdit.Actions {
	class TransformBondDataAction: AbstractAction {

		#region Attributes (2)

		private BondData bondData;
		private TransformationF T;

		#endregion

		#region Constructors (1)

		public TransformBondDataAction(Sketch target, BondData bondData, TransformationF transformation): base(target) {
			this.bondData = bondData;
			this.T = transformation;
		}

		#endregion

		#region Methods (1)

		public override IEnumerable<IAction> Do() {
			IAction[] undoActions = new IAction[1];
			undoActions[0] = new TransformBondDataAction(Target, bondData, T.Inverse);
			bondData.FirstAtom.Transform(T);
			bondData.SecondAtom.Transform(T);
			return undoActions;
		}

		#endregion
	}
}
