using System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions {
    /// <summary>
    /// Class for the setting of new reacting center status.
    /// </summary>
	class AlterReactingCenterStatusAction: AbstractAction {

        #region Attributes

        /// <summary>
        /// Bond data object of the bond.
        /// </summary>
        private BondData bondData;

        /// <summary>
        /// New reacting center status.
        /// </summary>
        private ReactingCenterStati newReactingCenterStatus;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="target">Target sketch.</param>
        /// <param name="bondData">Bond data object of the bond.</param>
        /// <param name="newReactingCenterStatus">New reating center status.</param>
		public AlterReactingCenterStatusAction(Sketch target, 
            BondData bondData, ReactingCenterStati newReactingCenterStatus): base(target) {
			this.bondData = bondData;
            this.newReactingCenterStatus = newReactingCenterStatus;
		}

        #endregion

        #region Methods overriden

        /// <summary>
        /// Generates a new instance of AlterReactingCenterStatusAction which will hold
        /// the state before the current one.
        /// </summary>
        /// <returns>An instance of AlterReactingCenterStatusAction.</returns>
        public override IEnumerable<IAction> Do() {
            // The undo action is built before the status is changed, so it captures the previous
            // status. Swapping these two lines would make undo reapply the new status.
            IAction[] undoActions = new IAction[1];
            undoActions[0] = new AlterReactingCenterStatusAction(Target, bondData, bondData.ReactingCenterStatus);
            // Replaying the returned undo action swaps in the old status and in turn returns a
            // redo action with the new one.
            bondData.ReactingCenterStatus = newReactingCenterStatus;
            return undoActions;
        }

        #endregion

	}
}
