/*
 * Replaces one fragment data object in the sketch's main container with another and returns the
 * actions needed to undo that. Do first checks that the old fragment is still present and lets
 * BondActionHelper adjust any bonds of the new fragment that its properties require. It then
 * empties the new fragment, moves every atom of the old fragment into it through
 * AlterAtomFragmentAction, and swaps the two in the container. The undo is a mirrored
 * AlterFragmentDataAction with the arguments reversed, pushed last onto the shared stack of
 * partial undos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    /// <summary>
    /// Action that alters a FragmentData.
    /// </summary>
    class AlterFragmentDataAction : AbstractAction
    {
        #region instance
        private FragmentData _FragmentData;
        private FragmentData _NewFragmentData;

        /// <summary>
        /// Both fragments are required; if either is null, ArgumentNullException is raised before
        /// any state is stored.
        /// </summary>
        public AlterFragmentDataAction(Sketch target, FragmentData fragmentData, FragmentData newFragmentData)
            : base(target)
        {
            if (fragmentData == null || newFragmentData == null)
                throw new ArgumentNullException("Data may not be null");

            _FragmentData = fragmentData;
            _NewFragmentData = newFragmentData;
        }
        #endregion

        #region AbstractAction Member

        public override IEnumerable<IAction> Do()
        {
            Stack<IEnumerable<IAction>> result = new Stack<IEnumerable<IAction>>();

            if (!this.Target.MainDataObjectContainer.Contains(_FragmentData))
                throw new InvalidOperationException("Fragment to be altered does not exist anymore");

            // Bond adjustment runs before the identity check, so it still happens when the old and
            // new fragment are the same object.
            ProcessFragmentBonds(result);

            //Equal is no problem, 'cause in this case nothing must be changed
            if (_NewFragmentData == _FragmentData)
                return AbstractAction.FlatUndoStack(result);

            // The atoms are copied into a list so the loop does not enumerate the fragment's own
            // collection while the per-atom actions reassign those atoms.
            var atoms = new List<AbstractAtomBaseData>(this._FragmentData.FragmentAtoms);

            //1. Remove atoms from old fragment data, an put  from the new fragmentData
            this._NewFragmentData.RemoveAllContainedAtoms();
            foreach (AbstractAtomBaseData atomData in atoms)
                result.Push(new AlterAtomFragmentAction(Target, atomData, _NewFragmentData, false).Do());

            //2. Replace Fragment in Document
            this.Target.MainDataObjectContainer.Replace(_FragmentData, _NewFragmentData);

            // The reverse action swaps old and new, so undoing puts the original fragment back
            // through this same code path.
            result.Push(new IAction[] { new AlterFragmentDataAction(Target, _NewFragmentData, _FragmentData) });
            return AbstractAction.FlatUndoStack(result);
        }

        /// <summary>
        /// Processes the fragment's bonds if necessary.
        /// </summary>
        /// <param name="UndoStack">The Undo-Stack to push do-actions to.</param>
        private void ProcessFragmentBonds(Stack<IEnumerable<IAction>> UndoStack)
        {
            if (null == UndoStack)
                return;
            if (null == this._NewFragmentData.FragmentAtomsAndBonds)
                return;

            foreach (AbstractObjectData objData in this._NewFragmentData.FragmentAtomsAndBonds)
            {
                if (!(objData is BondData))
                    continue;

                BondData bond = (BondData)objData;
                if (!BondActionHelper.BondMustBeChangedDueToFragmentProperties(bond, this._NewFragmentData))
                    continue;

                IEnumerable<IAction> undoActions = BondActionHelper.ApplyFragmentPropertiesToBond(bond, this._NewFragmentData, this.Target);
                if (undoActions != null)
                    UndoStack.Push(undoActions);
            }
        }
        #endregion
    }
}
