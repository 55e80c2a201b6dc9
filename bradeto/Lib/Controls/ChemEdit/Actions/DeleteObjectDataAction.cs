using System;
using System.Collections.Generic;
using bradeto.Lib.Controls.ChemEdit.ObjectData;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Atoms;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Bonds;
using bradeto.Lib.Controls.ChemEdit.ObjectData.Containers;

namespace bradeto.Lib.Controls.ChemEdit.Actions
{
	internal class DeleteObjectDataAction : AbstractAction
	{
		/*
		 * Purpose: Deletes what the user deleted: an object, a bond with its end atoms that have
		 *          no other bond, or a fragment with all its atoms (and so their bonds).
		 *
		 * Undo:	Do: Removes the object(s)
		 *			Recall: Adds them again
		 */

		#region Attributes
		private AbstractObjectData objectData;
		#endregion Attributes

		#region Init
		/// <summary>
		/// Throws for a null sketch or object.
		/// </summary>
		public DeleteObjectDataAction(Sketch target, AbstractObjectData objectData) : base(target)
		{
			if (target == null || objectData == null) throw new ArgumentNullException("Data may not be null");
			this.objectData = objectData;
		}
		#endregion Init

		public override IEnumerable<IAction> Do()
		{
			if (this.objectData is BondData)
			{
				// A bond goes with those end atoms that have no other bond, as the class comment
				// says.
				return new DeleteBondDataAction(this.Target, (BondData)this.objectData).Do();
			}
			if (!(this.objectData is FragmentData))
			{
				return new RemoveObjectDataAction(this.Target, this.objectData).Do();
			}

			Stack<IEnumerable<IAction>> undoStack = new Stack<IEnumerable<IAction>>();
			// Each atom is deleted with its bonds; the last one leaves the fragment empty, which
			// removes it. Atoms no longer in the container are skipped.
			foreach (AbstractAtomBaseData atom in ((FragmentData)this.objectData).FragmentAtoms)
			{
				if (this.Target.MainDataObjectContainer.Contains(atom))
					undoStack.Push(new DeleteAtomDataAction(this.Target, atom).Do());
			}
			return AbstractAction.FlatUndoStack(undoStack);
		}
	}
}
