/*
 * Removes one piece of object data from the sketch, handing atoms, bonds, metal bonds and
 * fragments to their own remove actions and removing any other type directly from the main
 * container.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;


namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal class RemoveObjectDataAction : AbstractAction
    {
        public RemoveObjectDataAction(Sketch target, AbstractObjectData objectData)
            : base(target)
        {
            if (objectData == null)
            {
                throw new ArgumentNullException("Data to be deleted may not be null");
            }

            this.objectData = objectData;
        }

        public override IEnumerable<IAction> Do()
        {
            // Each specialized action runs at once and its undo list is returned unchanged; the
            // type checks run in this order, so data matching more than one type goes to the first
            // matching branch.
            if (objectData is AbstractAtomBaseData)
            {
                IAction action1 = new DeleteAtomDataAction(this.Target, (AbstractAtomBaseData)this.objectData);
                return action1.Do();
            }
            else if (objectData is BondData)
            {
                IAction action2 = new RemoveBondDataAction(this.Target, (BondData)this.objectData);
                return action2.Do();
            }
            else if (objectData is MetalBondData)
            {
                IAction action3 = new RemoveMetalBondDataAction(this.Target, (MetalBondData)this.objectData);
                return action3.Do();
            }
            else if (objectData is FragmentData)
            {
                IAction action4 = new RemoveFragmentDataAction(this.Target, (FragmentData)this.objectData);
                return action4.Do();
            }
            else
            {
                // Other data is removed from MainDataObjectContainer, and the undo re-adds the
                // same instance through AddObjectDataAction.
                this.Target.MainDataObjectContainer.Remove(this.objectData);
                return new IAction[] { new AddObjectDataAction(this.Target, this.objectData) };
            }
        }

        private AbstractObjectData objectData = null;
    }
}
