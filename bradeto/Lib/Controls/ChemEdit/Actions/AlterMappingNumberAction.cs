/*
 * Sets an atom's atom-to-atom mapping number and returns an undo that restores the previous one.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    #region class AlterMappingNumberAction
    internal class AlterMappingNumberAction : AbstractAction
    {
        AbstractPropAtomBaseData atomData;
        int mappingNumber;

        #region Constructor
        public AlterMappingNumberAction(Sketch target, AbstractPropAtomBaseData atomData, int mappingNumber)
            : base(target)
        {
            this.atomData = atomData;
            this.mappingNumber = mappingNumber;
        }

        #endregion 
        #region method Do
        public override IEnumerable<IAction> Do()
        {
            // The undo captures the current number before it is overwritten, and running it
            // returns a redo. Example: with number 3, Do with 0 sets 0 and the undo sets 3.
            var actions = new IAction[] { new AlterMappingNumberAction(Target, atomData, atomData.AtomAtomMappingNumber) };

            atomData.AtomAtomMappingNumber = mappingNumber;
            return actions;
        }
        #endregion // method Do 
    }
    #endregion
}
