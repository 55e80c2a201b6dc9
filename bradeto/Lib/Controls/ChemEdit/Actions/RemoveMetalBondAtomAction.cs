/*
 * Undoable command that takes one atom out of a metal bond's atom list. Running it returns, as its
 * undo, the matching add command, which puts the same atom back into the same bond on the same
 * sketch.
 */
using System;
using System.Collections.Generic;

using bradeto.Lib.Classes.Math.Math2D;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	class RemoveMetalBondAtomAction : AbstractAction
	{
        private MetalBondData _MetalBondData;
        private AbstractAtomBaseData _AtomData;

        #region construction
        /// <summary>
        /// All three arguments are required. Any null throws before a field is set.
        /// </summary>
        public RemoveMetalBondAtomAction(Sketch target, MetalBondData metalBondData, AbstractAtomBaseData atomData)
            : base(target)
        {
            if (target == null || metalBondData == null || atomData == null)
            {
                throw (new ArgumentNullException("Parameters may not be null"));
            }

            this._MetalBondData = metalBondData;
            this._AtomData = atomData;
        }
        #endregion

        public override IEnumerable<IAction> Do()
        {
            // The toggle below is only meant to remove here, so an atom that is not in AtomList
            // throws instead of reaching it.
            if (!_MetalBondData.AtomList.Contains(_AtomData))
            {
                throw (new InvalidOperationException("The atom to be removed is not part of the list"));
            }

            this._MetalBondData.ToggleContainedAtom(this._AtomData);
            // The single undo action re-adds this atom to this bond.
            return new IAction[1] { new AddMetalBondAtomAction(Target, _MetalBondData, _AtomData) };
        }
	}
}
