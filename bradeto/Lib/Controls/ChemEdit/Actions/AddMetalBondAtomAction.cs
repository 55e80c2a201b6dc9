/*
 * Adds one atom to a metal bond's atom list and returns, as the undo, an action that removes that
 * atom from the same bond.
 */
using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;


namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    internal class AddMetalBondAtomAction : AbstractAction
    {
		public AddMetalBondAtomAction(Sketch target, MetalBondData metalBondData, AbstractAtomBaseData atomData) 
			: base(target)
        {
			if (target == null || metalBondData == null || atomData == null)
			{
				throw new ArgumentNullException("Parameters may not be null");
			}

            _MetalBondData = metalBondData;
            _AtomData = atomData;
        }

        public override IEnumerable<IAction> Do()
        {
            // An atom already listed makes Do throw instead of toggling, so a second Do on the
            // same action fails.
            if (_MetalBondData.AtomList.Contains(_AtomData))
            {
                throw new InvalidOperationException("Cannot include an atom twice in a metal bond");
            }

            _MetalBondData.ToggleContainedAtom(_AtomData);

            IAction action = new RemoveMetalBondAtomAction(Target, _MetalBondData, _AtomData);

            return new IAction[] { action };
         }
        
        private MetalBondData _MetalBondData;
        private AbstractAtomBaseData _AtomData;
    }
}
