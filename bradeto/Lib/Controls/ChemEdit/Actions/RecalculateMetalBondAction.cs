/*
 * Recalculates a metal bond and returns another recalculation of the same bond as its undo, so
 * both undo and redo just recalculate.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal class RecalculateMetalBondAction : AbstractAction
    {
        public RecalculateMetalBondAction(Sketch target, MetalBondData metalBondData)
            : base(target)
        {
            if (target == null || metalBondData == null)
            {
                throw new ArgumentNullException("Parameters may not be null");
            }

            _MetalBondData = metalBondData;
        }

        public override IEnumerable<IAction> Do()
        {
            _MetalBondData.Recalculate();

            // The undo holds no earlier state; it is a fresh instance that recalculates from the
            // bond's data at the time it runs.
            IAction action = new RecalculateMetalBondAction(Target, _MetalBondData);

            return new IAction[] { action };
        }

        private MetalBondData _MetalBondData;
    }
}
