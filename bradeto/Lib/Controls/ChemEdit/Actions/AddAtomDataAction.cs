using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class AddAtomDataAction : AbstractAction
	{
		/*
		 * Purpose: Adds an atom to the sketch, with its fragment (a new one if it has none).
		 *
		 * Undo:	Do: Adds the atom (and its new fragment)
		 *			Recall: Deletes the atom (which removes the emptied fragment)
		 */

		#region Attributes
		private AbstractAtomBaseData atomData;
		#endregion Attributes

		#region Init
		public AddAtomDataAction(Sketch target, AbstractAtomBaseData atomData) : base(target)
		{
			// Only the two references are checked. The message text is passed as the parameter
			// name.
			if (target == null || atomData == null) throw new ArgumentNullException("Data may not be null");
			this.atomData = atomData;
		}
		#endregion Init

		public override IEnumerable<IAction> Do()
		{
			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();

			this.Target.MainDataObjectContainer.Add(this.atomData);
			// Only the atom's deletion goes on the undo stack. The undo results of the fragment
			// actions below are discarded.
			undoStack.Push(new IAction[] { new DeleteAtomDataAction(this.Target, this.atomData) });

			FragmentData fragment = this.atomData.Fragment;
			if (fragment == null)
			{
				fragment = new FragmentData();
				// The new fragment is added to the sketch before the atom is assigned to it.
				new AddFragmentDataAction(this.Target, fragment).Do();
				new AlterAtomFragmentAction(this.Target, this.atomData, fragment).Do();
			}
			else
				new AddFragmentDataAction(this.Target, fragment).Do();

			return AbstractAction.FlatUndoStack(undoStack);
		}
	}
}
