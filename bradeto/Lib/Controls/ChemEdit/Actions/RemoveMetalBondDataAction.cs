/*
 * Removes a metal bond from the sketch's main container and returns an AddMetalBondDataAction that
 * restores it with its link atom and atom list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    class RemoveMetalBondDataAction : AbstractAction
    {
        private MetalBondData _MetalBondData;


        public RemoveMetalBondDataAction(Sketch target, MetalBondData metalBondData)
            : base(target)
        {
            this._MetalBondData = metalBondData;
        }

        #region AbstractAction Member

        public override IEnumerable<IAction> Do()
        {
            // A missing metal bond yields an empty undo list rather than an error.
            if (!Target.MainDataObjectContainer.Contains(_MetalBondData))
                // This can happen legally after an undo of a erase operation was made
                return new List<IAction>();

            Target.MainDataObjectContainer.Remove(_MetalBondData);

            var undoStack = new Stack<IEnumerable<IAction>>();
            // The undo action is built before Clear runs, so its link atom and atom list arguments
            // are read while the metal bond still holds them.
            var noMetalBonddataActionStack = new IAction[] {new AddMetalBondDataAction(Target, _MetalBondData, _MetalBondData.LinkAtom, _MetalBondData.AtomList)}; 

            _MetalBondData.Clear();

            undoStack.Push(noMetalBonddataActionStack);

            return AbstractAction.FlatUndoStack(undoStack);
        }
        #endregion
    }
}
