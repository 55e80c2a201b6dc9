/*
 * Removes one bond from the sketch and returns the actions that undo the removal. Do first reads
 * the bond's two atoms, then takes the bond out of the main container and detaches it from its
 * atoms. If the atoms had shared a fragment and now sit in different containers, the atoms of the
 * second container are moved into a new fragment. Every metal bond touching either atom is then
 * re-checked, and any that fails to recalculate is removed. Each follow-up step pushes its own
 * undo actions onto one shared stack, and the action that re-adds the bond is pushed last.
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
	class RemoveBondDataAction : AbstractAction
	{
		/// <summary>
		/// The bond being removed. Its atom references are cleared in Do, so the undo action
		/// receives the two atoms separately.
		/// </summary>
		private BondData                        bondData;
		/// <summary>
		/// Optional. When set, a fragment split copies this fragment's properties into the new
		/// fragment instead of starting from a blank FragmentData, and the value is also handed to
		/// the undo action.
		/// </summary>
		private FragmentData                    leadingFragment;
		
		public RemoveBondDataAction(Sketch target, BondData bondData) : base(target)
		{
			this.bondData = bondData;
		}
        /// <summary>
        /// Deletes bonds, could create a new fragment, if the bond is connecting two different fragments.
        /// </summary>
        /// <param name="leadingFragment">If specified, it will decide which fragment will stay, see above.</param>
		public RemoveBondDataAction(Sketch target, BondData bondData, FragmentData leadingFragment) : this(target, bondData)
		{
            this.leadingFragment = leadingFragment;
		}

		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>>				undoStack = new Stack<IEnumerable<IAction>>();

			// Both atoms are read before SetAtoms(null, null) clears them, because the fragment
			// check, the metal bond check and the undo action all still need them.
			AbstractAtomBaseData					firstAtom = this.bondData.FirstAtom;
			AbstractAtomBaseData					secondAtom = this.bondData.SecondAtom;

			// Taken before the removal. A split is only looked for when both atoms started out in
			// one fragment.
			bool									arePreviouslyInSameFragment = areAtomsInSameFragment(firstAtom, secondAtom);
			
			this.Target.MainDataObjectContainer.Remove(this.bondData);
			this.bondData.SetAtoms(null, null);

			if(arePreviouslyInSameFragment)
			{
				CheckFragmentDisconnection(undoStack, firstAtom, secondAtom);
			}

			CheckMetalBonds(undoStack, firstAtom, secondAtom);

			// Re-adds the same bond object with its original atoms and the leading fragment.
			undoStack.Push(new IAction[] { new AddBondDataAction(this.Target, this.bondData, firstAtom, secondAtom, this.leadingFragment) });

			return FlatUndoStack(undoStack);
		}

		private bool areAtomsInSameFragment(AbstractAtomBaseData FirstAtom, AbstractAtomBaseData SecondAtom)
		{
            // Compares the two fragment references directly.
            return FirstAtom.Fragment == SecondAtom.Fragment;
		}

		private void CheckFragmentDisconnection(Stack<IEnumerable<IAction>> UndoStack, AbstractAtomBaseData FirstAtom, AbstractAtomBaseData SecondAtom)
		{
			if(UndoStack == null) return;
			if(FirstAtom == null || SecondAtom == null) return;
			ObjectDataContainer											FirstFragment = null;
			ObjectDataContainer											SecondFragment = null;

            // Finds the container that holds each atom. If one container holds both atoms, the
            // method returns without change. If they end up in two different containers, the loop
            // stops early and the second atom's container is split off. If either atom is found in
            // no container, nothing happens.
            foreach(ObjectDataContainer fragment in this.Target.MainDataObjectContainer.FragmentObjects)
            {
                if(fragment.Contains(FirstAtom)) FirstFragment = fragment;
                if(fragment.Contains(SecondAtom)) SecondFragment = fragment;
                if(FirstFragment != null && SecondFragment != null)
                {
                    if(FirstFragment != SecondFragment) break; //atoms are in different fragments
                    else return;
                }

            }

			if(FirstFragment == null || SecondFragment == null) return;

            CheckAtomFragment(UndoStack, SecondFragment);
		}
		
		private void CheckAtomFragment(Stack<IEnumerable<IAction>> UndoStack, ObjectDataContainer Fragment)
		{

			if(UndoStack == null || Fragment == null) return;
			FragmentData									currentFragment;
			// Only the properties are cloned, so the new fragment gets a fresh identity but keeps
			// the leading fragment's settings.
			if(this.leadingFragment != null)
                currentFragment = this.leadingFragment.ClonePropertiesOnly();
			else currentFragment = new FragmentData();
			
            new AddFragmentDataAction(this.Target, currentFragment).Do();

            // Every atom of the split-off container is reassigned to the new fragment one at a
            // time.
            foreach(AbstractAtomBaseData atom in Fragment.Atoms)
            {
                new AlterAtomFragmentAction(this.Target, atom, currentFragment).Do();
            }
		}

		private void CheckMetalBonds(Stack<IEnumerable<IAction>> UndoStack, AbstractAtomBaseData FirstAtom, AbstractAtomBaseData SecondAtom)
		{

			if(UndoStack == null) return;
			if(FirstAtom == null || SecondAtom == null) return;

            IAction ac;
            foreach(MetalBondData metalBond in Target.MainDataObjectContainer.MetalBonds)
            {
                // Only metal bonds whose atom list includes one of the bond's former atoms are
                // examined.
                if(metalBond.AtomList.Contains(FirstAtom) || metalBond.AtomList.Contains(SecondAtom))
                {
                    // A metal bond is removed only when Recalculate returns false. A metal bond
                    // that recalculates successfully stays.
                    if(!metalBond.Recalculate())
                    {
						ac = new RemoveMetalBondDataAction(Target, metalBond);
						// The removal's undo actions go onto the shared stack, so undoing this
						// bond removal also restores the metal bond.
						UndoStack.Push(ac.Do());
						// After each removal, the scan restarts through recursion and the current
						// loop is left. It does not keep enumerating the metal bonds after one has
						// been removed. The recursion ends once a full pass removes nothing.
						CheckMetalBonds(UndoStack, FirstAtom, SecondAtom);
						break;
                    }
                }
            }
		}
	}
}
