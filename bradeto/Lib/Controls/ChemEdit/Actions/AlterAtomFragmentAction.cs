using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	/// <summary>
	/// Moves one atom between fragments. removeEmptyFragment decides whether an old fragment left
	/// without atoms is taken out of the container.
	/// </summary>
	internal class AlterAtomFragmentAction : AbstractAction
	{
		/*
		 * Purpose: Moves an atom into another fragment (or out of any, with null).
		 *
		 * Undo:	Do: Puts the atom into the new fragment; removes the old fragment from the
		 *			    container when it is left empty (unless told not to)
		 *			Recall: Adds the old fragment again and puts the atom back into it
		 */

		#region Attributes
		private AbstractAtomBaseData atomData;
		private FragmentData newFragment;
		private bool removeEmptyFragment;
		#endregion Attributes

		#region Init
		public AlterAtomFragmentAction(Sketch target, AbstractAtomBaseData atomData, FragmentData newFragment)
			: this(target, atomData, newFragment, true)
		{
		}

		public AlterAtomFragmentAction(Sketch target, AbstractAtomBaseData atomData, FragmentData newFragment, bool removeEmptyFragment)
			: base(target)
		{
			// newFragment may be null: the atom is then taken out of every fragment.
			if (target == null || atomData == null) throw new ArgumentNullException("Data may not be null");
			this.atomData = atomData;
			this.newFragment = newFragment;
			this.removeEmptyFragment = removeEmptyFragment;
		}
		#endregion Init

		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

			// Read before the assignment: both the undo action and the empty check below need the
			// old fragment.
			FragmentData oldFragment = this.atomData.Fragment;
			this.atomData.Fragment = this.newFragment;
			// The undo moves the atom back to oldFragment with the same flag. It is pushed before
			// the undo actions of any fragment removal.
			undoStack.Push(new IAction[] { new AlterAtomFragmentAction(this.Target, this.atomData, oldFragment, this.removeEmptyFragment) });

			// Only a fragment that really changed, is left with no atoms after the assignment
			// above and is still in the container is removed. A null or unchanged fragment is left
			// alone.
			if (this.removeEmptyFragment && oldFragment != null && oldFragment != this.newFragment
				&& oldFragment.FragmentAtoms.Count == 0 && this.Target.MainDataObjectContainer.Contains(oldFragment))
			{
				undoStack.Push(new RemoveFragmentDataAction(this.Target, oldFragment).Do());
			}

			return AbstractAction.FlatUndoStack(undoStack);
		}
	}
}
