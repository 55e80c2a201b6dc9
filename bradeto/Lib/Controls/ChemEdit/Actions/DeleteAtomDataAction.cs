/*
 * Deletes one atom and what depends on it, collecting the undo actions of every step. Do removes
 * the atom's metal bonds and bonds, clears the mapping number of one other atom sharing its
 * number, removes the atom from the main container and detaches it from its fragment. Each step
 * runs its action at once and pushes the returned undo batch on a shared stack, which
 * FlatUndoStack turns into the returned sequence.
 */
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.MetalBonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
    #region DeleteAtomAction

    /// <summary>
    /// Deletes an atom from the sketch together with its bonds and metal bonds.
    /// </summary>
    internal class DeleteAtomDataAction : AbstractAction
    {
        /// <summary>
        /// The atom being deleted; the constructor rejects a null atom or target.
        /// </summary>
        private AbstractAtomBaseData atomData;

        #region class DeleteAtomDataAction
        /// <summary>
        /// Initializes an DeleteAtomDataAction-Object
        /// </summary>
        /// <param name="target">The <see cref="Sketch">Sketch</see> to which the action is applied.</param>
        /// <param name="atomData">the atom to be deleted</param>
        /// <exception cref="System.ArgumentNullException">One of the parameters was null.</exception>
        public DeleteAtomDataAction(Sketch target, AbstractAtomBaseData atomData)
            : base(target)
        {
            if (target == null || atomData == null)
            {
                throw new System.ArgumentNullException("Parameters may not be null");
            }
            this.atomData = atomData;
        }

        #endregion // class DeleteAtomDataAction
        #region GetMatchingAtom
        /// <summary>
        /// Returns the first atom other than ExcludeAtom whose mapping number equals
        /// AtomMappingNumber, or null when there is no target, the number is 0 or nothing matches.
        /// Atoms that are not AbstractPropAtomBaseData carry no mapping number and are skipped;
        /// with several matches only the first in container order is returned.
        /// </summary>
        private AbstractPropAtomBaseData GetMatchingAtom(AbstractPropAtomBaseData ExcludeAtom, int AtomMappingNumber)
        {
            if (Target == null)
            {
                return null;
            }
            if (AtomMappingNumber == 0)
            {
                return null;
            }
            foreach (AbstractAtomBaseData atom in Target.MainDataObjectContainer.Atoms)
            {
                if (atom != ExcludeAtom && atom is AbstractPropAtomBaseData)
                {
                    AbstractPropAtomBaseData propAtom = (AbstractPropAtomBaseData)atom;
                    if (propAtom.AtomAtomMappingNumber == AtomMappingNumber)
                    {
                        return propAtom;
                    }
                }
            }
            return null;
        }
        #endregion // GetMatchingAtom
        #region method DeleteMappingNumber
        private IEnumerable<IAction> DeleteMappingNumber(AbstractPropAtomBaseData Atom)
        {
            IAction action = new AlterMappingNumberAction(Target, Atom, 0);
            return action.Do();
        }
        #endregion // method DeleteMappingNumber
        #region method RemoveAtomMapping
        /// <summary>
        /// If the deleted atom has a positive mapping number, the first other atom with the same
        /// number has it set to 0 and that change's undo is pushed. The deleted atom keeps its own
        /// number, so re-adding it on undo brings the number back. Zero, negative or unmatched
        /// numbers push nothing.
        /// </summary>
        private void RemoveAtomMapping(Stack<IEnumerable<IAction>> UndoStack)
        {
            if (UndoStack == null)
            {
                return;
            }

            IEnumerable<IAction> actions = null;
            if (this.atomData is AbstractPropAtomBaseData)
            {
                AbstractPropAtomBaseData atom = (AbstractPropAtomBaseData)this.atomData;
                int oldMappingNumber = atom.AtomAtomMappingNumber;
                if (atom.AtomAtomMappingNumber > 0)
                {
                    AbstractPropAtomBaseData matchingAtom = GetMatchingAtom(atom, oldMappingNumber);
                    if (matchingAtom != null)
                    {
                        actions = DeleteMappingNumber(matchingAtom);
                    }
                }
            }
            if (actions != null)
            {
                UndoStack.Push(actions);
            }

        }

        #endregion // method RemoveAtomMapping
        #region method Do
        /// <summary>
        /// Connected objects are handled first, while atomData.Fragment is still set for the bond
        /// removals. The AddAtomDataAction undo is pushed last, so it sits on top of the stack.
        /// </summary>
        public override IEnumerable<IAction> Do()
        {
            // a list of all commands to be executed is created - they are stored in a stack later
            var undoStack = new Stack<IEnumerable<IAction>>();

            // delete bond and metal bonds, which are bound to the atom
            ProcessConnectedObjects(undoStack);

            // reset atom mapping
            RemoveAtomMapping(undoStack);

            // remove atom from sketch
            Target.MainDataObjectContainer.Remove(atomData);

            // unregister atom from its fragment
            UnregisterAtomFromFragment(undoStack);

            // add undo action
            undoStack.Push(new IAction[] { new AddAtomDataAction(Target, this.atomData)});

            return FlatUndoStack(undoStack);
        }
        #endregion // method Do

        #region method ProcessObject
        /// <summary>
        /// ConnectedObjects is copied before each loop, so the loop does not depend on whether the
        /// removals change it. The second copy is taken after the metal bonds are handled and
        /// reflects what those removals left.
        /// </summary>
        private void ProcessConnectedObjects(Stack<IEnumerable<IAction>> UndoStack)
        {
            if (UndoStack == null)
            {
                return;
            }

            // process list of connected objects - metal bonds are handled before regular bonds
            List<AbstractObjectData> objects = new List<AbstractObjectData>(atomData.ConnectedObjects);
            // first process metal bonds
            foreach (AbstractObjectData obj in objects)
            {
                if (obj is MetalBondData)
                {
                    ProcessConnectedMetalBond(UndoStack, (MetalBondData)obj);
                }
            }

            // then execute regular bonds
            objects = new List<AbstractObjectData>(atomData.ConnectedObjects);
            foreach (AbstractObjectData obj in objects)
            {
                if (obj is BondData)
                {
                    ProcessConnectedBond(UndoStack, (BondData)obj);
                }
            }
        }
        #endregion // method ProcessConnectedObjects
        #region method ProcessMetalBond
        /// <summary>
        /// If the deleted atom is the link atom, or the atom list has one entry, the whole metal
        /// bond is removed; otherwise only this atom leaves the list. Example: link L with list [A,
        /// B]: deleting A drops only A, and deleting L drops the bond.
        /// </summary>
        private void ProcessConnectedMetalBond(Stack<IEnumerable<IAction>> UndoStack, MetalBondData MetalBond)
        {
            if (UndoStack == null || MetalBond == null)
            {
                return;
            }
            IAction action;


            // if atom is the link atom or if it is the last atom, the metal bond data is removed.
            if (MetalBond.LinkAtom == atomData || MetalBond.AtomList.Count == 1)
            {
                action = new RemoveMetalBondDataAction(Target, MetalBond);
                UndoStack.Push(action.Do());
                return;
            }
            action = new RemoveMetalBondAtomAction(Target, MetalBond, atomData);
            UndoStack.Push(action.Do());
        }
        #endregion // method ProcessMetalBond
        #region method ProcessBond
        private void ProcessConnectedBond(Stack<IEnumerable<IAction>> UndoStack, BondData Bond)
        {
            if (UndoStack == null || Bond == null)
            {
                return;
            }
            // atomData.Fragment is read here, before UnregisterAtomFromFragment runs in Do.
            IAction action = new RemoveBondDataAction(Target, Bond, atomData.Fragment);
            UndoStack.Push(action.Do());
        }
        #endregion // method ProcessBond
        #region method UnregisterAtomFromFragment
        /// <summary>
        /// Removes the atom from its fragment.
        /// </summary>
        private void UnregisterAtomFromFragment(Stack<IEnumerable<IAction>> UndoStack)
        {
            if (UndoStack == null)
            {
                return;
            }

            // The cast gives the null argument the FragmentData type for constructor resolution.
            IAction action= new AlterAtomFragmentAction(Target, this.atomData, (FragmentData)null);
            UndoStack.Push(action.Do());
        }
        #endregion // method UnregisterAtomFromFragment
    }

    #endregion
}
